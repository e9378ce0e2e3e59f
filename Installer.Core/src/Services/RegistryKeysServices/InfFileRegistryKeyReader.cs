/*
 * Gathers the AddReg registry entries that a device's driver package declares. The compatibility
 * validation manager finds the models entry that matches the device, which gives the install
 * section name. DDInstallFactory then builds the main DDInstall section and its ".HW" section.
 * Each section's AddReg directives, their sections and their entries are flattened into
 * RegistryKeyBundles tagged Main or HW, with main entries first. A per-instance list holds each
 * call's results and is reset at the start of every call. Any failure is logged and yields an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.DDInstall;
using Installer.Core.Models.InfFileApiModels.Sections.DDInstall.Factory;
using Installer.Core.Models.InfFileApiModels.Sections.DirectivesSections.Registry.AddRegistry;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.RegistryKeysServices
{
    /// <summary>
    ///     Used to get registry keys that must be before device install.
    ///     <para>For more information check https://docs.microsoft.com/en-us/windows-hardware/drivers/install/inf-addreg-directive</para>
    /// </summary>
    public class InfFileRegistryKeyReader : IInfFileRegistryKeyReader
    {
        #region Instances
        /// <summary>
        /// Used only to find the models entry that matches a device.
        /// </summary>
        private readonly ICompatibilityValidationManager _compatibilityValidationManager;
        #endregion

        #region Collections

        /// <summary>
        ///     Registry key bundles that are always new and will be updated for every driver pacakge installation.
        ///     <para><b>The collection is cleared every time before ReadAddRegistryKeysForDevice method is invoked!</b></para>
        /// </summary>
        private readonly List<RegistryKeyBundle> _readRegistryKeyBundles = new();

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="InfFileRegistryKeyReader" /> class.
        /// </summary>
        /// <param name="compatibilityValidationManager">The compatibility validation manager.</param>
        /// <exception cref="ArgumentNullException"> 
        ///     compatibilityValidationManager is null.
        /// </exception>
        public InfFileRegistryKeyReader(ICompatibilityValidationManager compatibilityValidationManager)
        {
            // A null validator is rejected at construction, so later calls can use it without a
            // null check.
            _compatibilityValidationManager = compatibilityValidationManager ?? throw new ArgumentNullException(nameof(compatibilityValidationManager));
        }

        /// <summary>
        ///     Reads the add registry keys for device.
        /// </summary>
        /// <param name="driverDataBundle">The driver data bundle.</param>
        /// <returns>
        ///     List of registry key bundles as IEnumerable
        /// </returns>
        public IEnumerable<RegistryKeyBundle> ReadAddRegistryKeysForDevice(DriverDataBundle driverDataBundle)
        {
            try
            {
                // The throw is caught below, so a null bundle gives an empty list rather than an
                // exception.
                if (driverDataBundle == null)
                {
                    throw new ArgumentNullException(nameof(driverDataBundle));
                }

                // The list is cleared so that bundles from an earlier call are not mixed into this
                // result.
                _readRegistryKeyBundles.Clear();

                // When no models entry matches, an empty name is passed on to the section lookups.
                string mainDdInstallSectionName = GetMatchingModelsSectionNameForDevice(driverDataBundle);
                // Main entries are added before HW entries. If either section cannot be built, the
                // catch returns a new empty list, so partial results are not returned.
                AddMainDdInstallSectionRegistryEntries(GetMainDdInstallSection(driverDataBundle, mainDdInstallSectionName));
                AddHardwareDdInstallSectionRegistryEntries(GetHardwareDdInstallSection(driverDataBundle, mainDdInstallSectionName));

                // A copy is returned, so the next call does not change a result already handed out.
                return _readRegistryKeyBundles.ToList();
            }
            catch (Exception ex)
            {
                // Null-conditionals are needed because the failure may be the null bundle itself.
                string infFilePath = driverDataBundle?.InfFile?.InfFilePath ?? "NULL";
                string deviceDisplayName = driverDataBundle?.Device?.DisplayName ?? "NULL";
                Logger.Exception(ex, $"Something went wrong while reading AddRegistry keys for device. Device Name = \"{deviceDisplayName}\". InfFilePath = \"{infFilePath}\".");
            }

            // Callers cannot tell a failure from a device with no AddReg entries, since both
            // return an empty list.
            return new List<RegistryKeyBundle>();
        }

        private static DDInstallSection GetMainDdInstallSection(DriverDataBundle driverDataBundle, string mainDdInstallSectionName)
        {
            var ddInstallFactory = new DDInstallFactory(driverDataBundle.InfFile.InfFileInfoSet);
            // Any result that is not a DDInstallSection, including null, causes the throw below.
            if (ddInstallFactory.CreateDDInstallSection(mainDdInstallSectionName) is DDInstallSection mainDdInstallSection)
            {
                return mainDdInstallSection;
            }

            throw new InvalidOperationException("Created section is not main DDInstall section.");
        }

        private static DDInstallHwSection GetHardwareDdInstallSection(DriverDataBundle driverDataBundle, string mainDdInstallSectionName)
        {
            var ddInstallFactory = new DDInstallFactory(driverDataBundle.InfFile.InfFileInfoSet);
            // The enum value is joined with a dot; for example, "Drv_Inst" becomes "Drv_Inst.HW".
            string hardwareSectionName = string.Join('.', mainDdInstallSectionName, DDInstallSectionType.HW);
            if (ddInstallFactory.CreateDDInstallSection(hardwareSectionName) is DDInstallHwSection hwSection)
            {
                return hwSection;
            }

            throw new InvalidOperationException("Created section is not main hardware DDInstall section.");
        }

        private string GetMatchingModelsSectionNameForDevice(DriverDataBundle driverDataBundle)
        {
            var modelsEntryForDevice = _compatibilityValidationManager.MatchingModelsEntryForDevice(driverDataBundle.Device, driverDataBundle.InfFile);
            return modelsEntryForDevice?.InstallSectionName ?? string.Empty;
        }

        private void AddMainDdInstallSectionRegistryEntries(DDInstallSection mainDdInstallSection)
        {
            // Entries from every AddReg directive are flattened in directive order, and each one
            // is tagged as Main.
            _readRegistryKeyBundles.AddRange(mainDdInstallSection.AddRegDirectives.SelectMany(dir => dir.AddRegistrySections.SelectMany(sec => sec.AddRegistryEntries))
                       .Select(ent => new RegistryKeyBundle(ent, DDInstallSectionType.Main)).ToList());
        }

        private void AddHardwareDdInstallSectionRegistryEntries(DDInstallHwSection hwDdInstallSection)
        {
            // The same flattening is done for the hardware section, and these entries are tagged
            // HW.
            _readRegistryKeyBundles.AddRange(hwDdInstallSection.AddRegDirectives.SelectMany(dir => dir.AddRegistrySections.SelectMany(sec => sec.AddRegistryEntries))
                .Select(ent => new RegistryKeyBundle(ent, DDInstallSectionType.HW)).ToList());
        }
    }
}
