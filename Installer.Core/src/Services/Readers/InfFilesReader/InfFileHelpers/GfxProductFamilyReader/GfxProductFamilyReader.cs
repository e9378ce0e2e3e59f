/*
 * Finds a device's graphics product family from the INF that drives it. GetProductFamily picks the
 * INF from the bundle and asks the injected compatibility validation manager for the models entry
 * that matches the device. It then looks up that entry's install section name in a static table.
 * An unlisted name gives Unknown. Any failure along the way, such as no INF, no matching entry or
 * an empty section name, is logged and gives null.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxProductFamilyReader
{
    public class GfxProductFamilyReader : IGfxProductFamilyReader
    {
        private readonly ICompatibilityValidationManager _compatibilityValidationManager;

        /// <summary>
        /// Keys are exact install section names, compared with the default case-sensitive string
        /// comparer. Several names share one family; for example, iTGLD_w10_DS and iTGLD_w10_DS_DOD
        /// both give Tigerlake.
        /// </summary>
        private static readonly IDictionary<string, GfxProductFamily> ProductFamiliesDefinitions =
            new Dictionary<string, GfxProductFamily>
            {
                {"iSKLD_w10_DS", GfxProductFamily.Skylake},
                {"iBXTD_w10_DS", GfxProductFamily.Broxton},
                {"iKBLD_w10_DS", GfxProductFamily.Kabylake},
                {"iAMLD_w10_DS", GfxProductFamily.Amberlake},
                {"iCFL_w10_DS", GfxProductFamily.Coffeelake},
                {"iCML_w10_DS", GfxProductFamily.Cometlake},
                {"iWHL_w10_DS", GfxProductFamily.Whiskeylake},
                {"iGLKD_w10_DS", GfxProductFamily.Skylake},
                {"iGLVD_w10_DS", GfxProductFamily.Geminilake},
                {"iICLD_w10_DS_N", GfxProductFamily.Icelake},
                {"iTGLD_w10_DS", GfxProductFamily.Tigerlake},
                {"iTGLD_w10_DS_DOD", GfxProductFamily.Tigerlake},
                {"iLKFD_w10_DS", GfxProductFamily.Lakefield},
                {"iLKFD_w10_DS_DOD", GfxProductFamily.Lakefield},
                {"iLKFRD_w10_DS", GfxProductFamily.Lakefield},
                {"iEHLD_w10_DS", GfxProductFamily.Jasperlake},
                {"iEHLD_w10_DS_DOD", GfxProductFamily.Jasperlake},
                {"iJSLD_w10_DS", GfxProductFamily.Jasperlake},
                {"iJSLD_w10_DS_DOD", GfxProductFamily.Jasperlake},
                {"iRYFD_w10_DS", GfxProductFamily.Ryefield},
                {"iRKLD_w10_DS", GfxProductFamily.Ryefield},
                {"iRKLD_w10_DS_DOD", GfxProductFamily.Ryefield},
                {"iADLSD_w10_DS", GfxProductFamily.IGFX_39},
                {"iADLPD_w10_DS", GfxProductFamily.IGFX_40},
                {"iADLPD_w10_DS_DOD", GfxProductFamily.IGFX_40},
                {"iRPLPD_w10_DS", GfxProductFamily.Rocketlake},
                {"iRPLPD_w10_DS_DOD", GfxProductFamily.Rocketlake},
                {"iRPLSD_w10_DS", GfxProductFamily.Rocketlake},
                {"iMTL_w10_DS", GfxProductFamily.ML},
                {"iLNL_w10_DS", GfxProductFamily.LL},
                {"iDG1D_w10_DS", GfxProductFamily.Dg1},
                {"iDG2D_w10_DS", GfxProductFamily.IGFX_37}
            };

        /// <summary>
        /// The manager is not checked for null here. A null one fails at the first lookup, which is
        /// caught and returns null.
        /// </summary>
        public GfxProductFamilyReader(ICompatibilityValidationManager compatibilityValidationManager)
        {
            _compatibilityValidationManager = compatibilityValidationManager;
        }

        /// <summary>
        /// Callers must tell apart three results: a family, Unknown for a section name missing from
        /// the table, and null for an error.
        /// </summary>
        public GfxProductFamily? GetProductFamily(DeviceDataBundle deviceDataBundle)
        {
            try
            {
                if (deviceDataBundle == null)
                {
                    throw new ArgumentNullException(nameof(deviceDataBundle));
                }

                var device = deviceDataBundle.Device;
                // The INF matched by the installer is preferred. The INF the device currently uses
                // serves only as a fallback when there is no match.
                var inf = deviceDataBundle.MatchingInstallerInf ?? deviceDataBundle.InfUsedByDevice;
                if (inf == null)
                {
                    throw new InvalidOperationException(
                        $"Cannot find driver for device = {device.DisplayName ?? "NULL"}");
                }

                // Throws instead of returning an empty name, so both the missing-entry case and
                // the empty-name case end in the catch below.
                var installSectionName = FindInstallSectionName(device, inf);

                // Only an exact match counts. A name that differs in case or carries an extra
                // suffix falls through to Unknown.
                if (ProductFamiliesDefinitions.ContainsKey(installSectionName))
                {
                    return ProductFamiliesDefinitions[installSectionName];
                }

                return GfxProductFamily.Unknown;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting product family");
            }

            return null;
        }

        /// <summary>
        /// Either returns a non-empty section name or throws InvalidOperationException. The caller
        /// relies on this and does no further check.
        /// </summary>
        private string FindInstallSectionName(IDevice device, IInfFile inf)
        {
            var modelEntry = _compatibilityValidationManager.MatchingModelsEntryForDevice(device, inf);
            if (modelEntry == null)
            {
                throw new InvalidOperationException(
                    $"Cannot find model entry for device = \"{device.DisplayName}\" and INF file = \"{inf.InfFilePath ?? "NULL"}\".");
            }

            var installSectionName = modelEntry.InstallSectionName;
            if (string.IsNullOrEmpty(installSectionName))
            {
                throw new InvalidOperationException(
                    $"Cannot find install section name for device = \"{device.DisplayName}\" and INF file = \"{inf.InfFilePath ?? "NULL"}\".");
            }

            return installSectionName;
        }
    }
}
