/*
 * Blocks installing a 2ID DCH driver over an installed 4ID legacy driver. Only devices that
 * currently have an INF in use are tested, and each one is tested on the thread pool. The first
 * device that trips the rule fails the whole check, and the remaining devices are not examined. A
 * device trips it when three things hold: its matching ID is a PCI identifier with subsystem parts
 * (4ID), its current INF is not DCH, and the installer's matching INF is DCH and resolves the
 * device to a hardware ID without subsystem parts. The compatibility manager supplies the models
 * entry used for that last test. Exceptions make the check return false.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;
using Installer.ViewModels.InstallerStages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DeviceDataBundle = Installer.Core.Models.DeviceDataBundle;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators
{
    public class DriverLegacy4IdToDch2IdValidator : IDriverLegacy4IdToDch2IdValidator
    {
        /// <summary>
        /// Validator for models entries.
        /// </summary>
        private readonly ICompatibilityValidationManager _compatibilityValidationManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverLegacy4IdToDch2IdValidator"/> class.
        /// </summary>
        /// <param name="compatibilityValidationManager">Validator for models entries.</param>
        public DriverLegacy4IdToDch2IdValidator(ICompatibilityValidationManager compatibilityValidationManager)
        {
            _compatibilityValidationManager = compatibilityValidationManager;
        }

        public WinExitCodes ExitCodeOnError => WinExitCodes.WinStoreForInstalledDriverBlockInstallationFail;

        public ErrorStageViewModel ViewModelOnFailure => new ErrorStageViewModel(HandledExceptionType.DriverInstallationBlockBy4IdDch);

        public async Task<bool> IsPlatformPreparedAsync(ICollection<DeviceDataBundle> devicesData)
        {
            try
            {
                if (devicesData is null)
                {
                    throw new ArgumentNullException(nameof(devicesData));
                }

                LogCheckStartingMsg();

                foreach (var devInfo in devicesData)
                {
                    // Devices with no INF in use are skipped entirely. The first device that
                    // breaks the rule ends the loop with false.
                    if (!(devInfo.InfUsedByDevice is null)// If device has driver
                        // and if this platform's preparation failed.
                        && await Task.Run(() => IsSingleDeviceProtectionBroken(devInfo)).ConfigureAwait(false)) 
                    {
                        LogInstallAttempt2IdOn4IdForDevice(devInfo);
                        return false;
                    }
                }

                LogSuccessfulEndingMsg();

                return true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking driver \"legacy 4ID to DCH\" protection.");
            }

            return false;
        }

        private static void LogCheckStartingMsg()
        {
            Logger.Message("Checking legacy 4ID to DCH 2ID protection.");
        }

        private static void LogSuccessfulEndingMsg()
        {
            Logger.Message("Checking legacy 4ID to DCH 2ID protection has been successfully completed");
        }

        private static void LogInstallAttempt2IdOn4IdForDevice(DeviceDataBundle deviceInfo)
        {
            string? devName = deviceInfo.Device.DisplayName ?? "NULL";

            Logger.Error("At least on one device is try to install 2ID DCH driver on 4ID legacy driver. Device name = \"" + devName + "\".");
        }

        private static bool IsDriverInUse4IdNotDch(DisplayDevice displayDevice, DisplayInfFile displayInfFileUsedByDevice)
        {
            // A matching ID that is not a PCI identifier counts as not 4ID here, so the installed
            // driver is treated as safe.
            return displayDevice.MatchingDeviceId is PciDeviceIdentifier pciId
                && IsPciIdentifier4Id(pciId)
                && displayInfFileUsedByDevice.GraphicsInfFileType != GraphicsInfFileType.Dch;
        }

        private static bool IsPciIdentifier4Id(PciDeviceIdentifier id)
        {
            // 4ID means at least one of the two subsystem ID strings is non-empty. If both are
            // null or empty the joined string is empty, and the identifier counts as 2ID.
            return (id.DeviceVendorSubSystemId ?? string.Empty) + (id.SigDeviceVendorSubSystemId ?? string.Empty) != string.Empty;
        }

        private static bool IsIdentifier4Id(IIdentifier identifier)
        {
            // Unlike IsDriverInUse4IdNotDch, a non-PCI identifier throws here.
            // IsDriver4IdForDevice catches it and returns null.
            if (!(identifier is PciDeviceIdentifier pciId))
            {
                throw new InvalidOperationException($"Cannot determines if driver is 4ID. Identifier = \"{identifier?.ToString() ?? "NULL"}\" is not supported.");
            }

            return IsPciIdentifier4Id(pciId);
        }

        private bool IsSingleDeviceProtectionBroken(DeviceDataBundle deviceData)
        {
            // If the device or either INF is not a display type, or the matching INF is null, the
            // device is reported as breaking the rule. The whole check then fails.
            if (!(deviceData.Device is DisplayDevice displayDevice
                && deviceData.InfUsedByDevice is DisplayInfFile usedDisplayInfFile
                && deviceData.MatchingInstallerInf is DisplayInfFile matchingDisplayInfFile))
            {
                return true;
            }

            bool is4IdInstalled = IsDriverInUse4IdNotDch(displayDevice, usedDisplayInfFile);
            bool isMatching2IdDch = IsMatchingDriver2IdDch(deviceData.Device, matchingDisplayInfFile);

            return is4IdInstalled && isMatching2IdDch;
        }

        private bool IsMatchingDriver2IdDch(IDevice device, DisplayInfFile matchingDisplayInfFile)
        {
            // The pattern is false only for a definite false. A null result from a failed lookup
            // therefore does not count as 2ID, and the device passes this test.
            return IsDriver4IdForDevice(device, matchingDisplayInfFile) is false
                && matchingDisplayInfFile.GraphicsInfFileType == GraphicsInfFileType.Dch;
        }

        private bool? IsDriver4IdForDevice(IDevice device, IInfFile infFile)
        {
            try
            {
                // Throws when the compatibility manager finds no models entry for the device. That
                // exception, and a non-PCI hardware ID, both produce null.
                ModelsEntry? matchingModelsEntry = GetMatchingModelsEntryForDevice(device, infFile);

                return IsIdentifier4Id(matchingModelsEntry.HardwareId);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while determining if driver is 4ID.");
            }

            return null;
        }

        private ModelsEntry GetMatchingModelsEntryForDevice(IDevice device, IInfFile infFile)
        {
            // Asks the compatibility manager which models entry of the INF applies to this device.
            // Its hardware ID then decides whether the INF installs as 4ID.
            var matchingModelsEntry = _compatibilityValidationManager.MatchingModelsEntryForDevice(device, infFile);

            if (matchingModelsEntry is not null)
            {
                return matchingModelsEntry;
            }

            var devName = device.DisplayName ?? "NULL";
            var infFilePath = infFile.InfFilePath ?? "NULL";

            throw new InvalidOperationException($"Cannot find proper models entry for \"{devName}\" in file (path) = \"{infFilePath}\".");
        }
    }
}
