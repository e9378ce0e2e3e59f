/*
 * Decides whether an INF file can drive a device by combining two validators. One narrows the
 * INF's models sections to those that fit this operating system. The other looks for the device's
 * IDs in a single section. Sections are searched in the order the OS validator returns them, and
 * the first entry found wins.
 */
using System;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator
{
    public class CompatibilityValidationManager : ICompatibilityValidationManager
    {
        private readonly IOperatingSystemInfValidator _operatingSystemInfValidator;
        private readonly IIdentifierInfValidator _identifierInfValidator;

        public CompatibilityValidationManager(IOperatingSystemInfValidator operatingSystemInfValidator, IIdentifierInfValidator identifierInfValidator)
        {
            _operatingSystemInfValidator = operatingSystemInfValidator ?? throw new ArgumentNullException(nameof(operatingSystemInfValidator));
            _identifierInfValidator = identifierInfValidator ?? throw new ArgumentNullException(nameof(identifierInfValidator));
        }

        public bool IsSupportedByInf(IDevice device, IInfFile infFile)
        {
            // Any failure during matching counts as not supported, since the match then returns
            // null.
            return MatchingModelsEntryForDevice(device, infFile) != null;
        }

        /// <summary>
        /// The first entry found in the models sections that fit this system, or null; a failure
        /// reads as no match.
        /// </summary>
        public ModelsEntry MatchingModelsEntryForDevice(IDevice device, IInfFile infFile)
        {
            try
            {
                // The null checks sit inside the try, so a null argument is logged and returns
                // null instead of throwing.
                if (device == null) throw new ArgumentNullException(nameof(device));
                if (infFile == null) throw new ArgumentNullException(nameof(infFile));

                foreach (var modelsSection in _operatingSystemInfValidator.GetModelsSectionsSupportingOs(infFile))
                {
                    // A section with no entry for the device gives null, and the search moves on
                    // to the next section.
                    var modelsEntry = _identifierInfValidator.EstimateModelsEntryForDevice(device, modelsSection);
                    if (modelsEntry != null)
                    {
                        return modelsEntry;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message tolerates null arguments, since those checks may be what threw.
                Logger.Exception(ex, $"Something went wrong while matching device to INF file. Device = \"{device?.DisplayName ?? "NULL"}\", InfFilePath = \"{infFile?.InfFilePath ?? "NULL"}\".");
            }

            return null;
        }
    }
}
