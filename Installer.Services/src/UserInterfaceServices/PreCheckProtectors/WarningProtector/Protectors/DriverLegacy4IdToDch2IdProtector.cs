/*
 * Warns when installing would move a display device from a legacy 4ID driver to a DCH 2ID driver.
 * For each device that has an INF in use, a thread-pool task compares the driver in use with the
 * matching installer INF. The current driver counts as 4ID when the device's matched PCI
 * identifier carries a subsystem ID. The installer INF counts as 4ID when the hardware ID in its
 * models entry, found through the compatibility validation manager, carries one. Flagged devices
 * stay in _devicesWhichBreakProtection for LogMessageWhenProtectionBroken. Invalid input and
 * unexpected errors make the check report broken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;
using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors
{
    /// <summary>
    /// A device breaks this protection when its in-use driver is 4ID and not DCH while the matching
    /// installer driver is DCH and not 4ID.
    /// </summary>
    public class DriverLegacy4IdToDch2IdProtector : IDriverLegacy4IdToDch2IdProtector
    {
        private readonly ICompatibilityValidationManager _compatibilityValidationManager;
        /// <summary>
        /// Cleared at the start of each check, so results from a previous call do not count.
        /// </summary>
        private readonly ICollection<DeviceDataBundle> _devicesWhichBreakProtection = new List<DeviceDataBundle>();
        
        /// <summary>
        /// The validation manager is used in GetMatchingModelsEntryForDevice to find the models
        /// entry that matches a device.
        /// </summary>
        public DriverLegacy4IdToDch2IdProtector(ICompatibilityValidationManager compatibilityValidationManager)
        {
            _compatibilityValidationManager = compatibilityValidationManager;
        }

        public HandledExceptionType ExceptionTypeWhenCannotContinue
        {
            get { return HandledExceptionType.FailedToContinueDriver4Id2DchCheck; }
        }

        public WinExitCodes ExitCodeWhenError
        {
            get { return WinExitCodes.FailedToContinueDriver4Id2DchCheck; }
        }

        /// <summary>
        /// Returns true when any device is flagged, and also when the input is null, empty or holds
        /// a null entry, since those throw into the catch below.
        /// </summary>
        public async Task<bool> IsProtectionBrokenAsync(ICollection<DeviceDataBundle> deviceToCheck)
        {
            try
            {
                LogCheckStarting();
                _devicesWhichBreakProtection.Clear();

                VerifyDevicesDataPreparation(deviceToCheck);

                foreach (DeviceDataBundle bundle in deviceToCheck)
                {
                    // Devices with no INF in use are skipped and can never be flagged.
                    if (bundle.InfUsedByDevice != null)
                    {
                        // Devices are checked one after another; each check runs on the thread
                        // pool and is awaited before the next starts.
                        if (await Task.Run(() => IsSingleDeviceProtectionBroken(bundle)).ConfigureAwait(false))
                        {
                            _devicesWhichBreakProtection.Add(bundle);
                        }
                    }
                }

                LogCheckSuccessfulEnding();

                // The ending message is logged whether or not any device was flagged.
                return _devicesWhichBreakProtection.Count > 0;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while checking driver \"legacy 4ID to DCH\" protection.");
            }

            // Reached only after an exception, so a failed check still shows the warning.
            return true;
        }

        public PreProtectionBrokenModel CreateProtectorModel()
        {
            return new PreProtectionBrokenModel
            {
                Header = Lang.WarningView_SomethingIsNotRight,
                Description = Lang.WarningView_Legacy4IDToDCH2IDDriverUpdateQuestion,
                IsYesButtonVisible = true,
                IsNoButtonVisible = true
            };
        }

        /// <summary>
        /// Logs one warning per device flagged by the last check; a missing bundle or device is
        /// named NULL.
        /// </summary>
        public void LogMessageWhenProtectionBroken()
        {
            foreach (DeviceDataBundle dataBundle in _devicesWhichBreakProtection)
            {
                string deviceName = dataBundle?.Device?.DisplayName ?? "NULL";

                Logger.Warning("At least on one device is try to install 2ID DCH driver on 4ID legacy driver. Device name = \"" + deviceName + "\".");
            }
        }

        private static void LogCheckStarting()
        {
            Logger.Message("Checking legacy 4ID to DCH 2ID protection.");
        }

        private static void LogCheckSuccessfulEnding()
        {
            Logger.Message("Checking legacy 4ID to DCH 2ID protection has been successfully completed");
        }

        private static void VerifyDevicesDataPreparation(ICollection<DeviceDataBundle> devicesData)
        {
            if (devicesData == null)
            {
                throw new ArgumentNullException(nameof(devicesData));
            }

            if (devicesData.Count == 0)
            {
                throw new ArgumentException("Cannot continue driver \"legacy 4ID to DCH\" validation. There is no devices to verify.");
            }

            if (devicesData.Any(i => i == null))
            {
                throw new InvalidOperationException("Cannot continue driver \"legacy 4ID to DCH\" validation. At least one data of the device is NULL");
            }
        }
        
        /// <summary>
        /// Only a PCI identifier can make the in-use driver 4ID; any other identifier type, or a
        /// null one, gives false without throwing.
        /// </summary>
        private static bool IsDriverInUse4IdNotDch(DisplayDevice displayDevice, DisplayInfFile displayInfFileUsedByDevice)
        {
            return displayDevice.MatchingDeviceId is PciDeviceIdentifier displayPciDeviceId && IsPciIdentifier4Id(displayPciDeviceId)
                                                                                            && displayInfFileUsedByDevice.GraphicsInfFileType != GraphicsInfFileType.Dch;
        }

        /// <summary>
        /// Null parts count as empty; for example DeviceVendorSubSystemId null and
        /// SigDeviceVendorSubSystemId "X" join to "X", giving true, while both null or empty give
        /// "" and false.
        /// </summary>
        private static bool IsPciIdentifier4Id(PciDeviceIdentifier id)
        {
            return ((id.DeviceVendorSubSystemId ?? string.Empty) + (id.SigDeviceVendorSubSystemId ?? string.Empty)).Length != 0;
        }
        
        /// <summary>
        /// Unlike IsDriverInUse4IdNotDch, a non-PCI identifier throws here; IsDriver4IdForDevice
        /// catches that and returns null.
        /// </summary>
        private static bool IsIdentifier4Id(IIdentifier identifier)
        {
            if (identifier is PciDeviceIdentifier pciId)
            {
                return IsPciIdentifier4Id(pciId);
            }
            
            throw new InvalidOperationException("Cannot determines if driver is 4ID. Identifier = \"" + (identifier?.ToString() ?? "NULL") + "\" is not supported.");
        }

        /// <summary>
        /// Every type test must pass before the real comparison is made.
        /// </summary>
        private bool IsSingleDeviceProtectionBroken(DeviceDataBundle deviceData)
        {
            if (deviceData != null)
            {
                if (deviceData.Device is DisplayDevice displayDevice)
                {
                    if (deviceData.InfUsedByDevice is DisplayInfFile displayInfFileUsedByDevice)
                    {
                        if (deviceData.MatchingInstallerInf is DisplayInfFile displayMatchingInfFile)
                        {
                            bool isInUse4IdNotDch = IsDriverInUse4IdNotDch(displayDevice, displayInfFileUsedByDevice);
                            bool isMatching2IdDch = IsMatchingDriver2IdDch(deviceData.Device, displayMatchingInfFile);

                            return isInUse4IdNotDch && isMatching2IdDch;
                        }
                    }
                }
            }

            // Reached when the bundle is null, the device is not a DisplayDevice, or either INF is
            // not a DisplayInfFile; such devices are flagged.
            return true;
        }

        private bool IsMatchingDriver2IdDch(IDevice device, DisplayInfFile matchingDisplayInfFile)
        {
            bool? isDriver4Id = IsDriver4IdForDevice(device, matchingDisplayInfFile);

            // A null result, meaning the 4ID test failed, is not treated as 2ID, so the device is
            // not flagged.
            return isDriver4Id == false && matchingDisplayInfFile.GraphicsInfFileType == GraphicsInfFileType.Dch;
        }
        
        /// <summary>
        /// Returns true or false from the models entry's hardware ID, or null when no entry is
        /// found or the identifier is not PCI.
        /// </summary>
        private bool? IsDriver4IdForDevice(IDevice device, IInfFile infFile)
        {
            try
            {
                return IsIdentifier4Id(GetMatchingModelsEntryForDevice(device, infFile).HardwareId);
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while determining if driver is 4ID.");
            }
            
            return null;
        }

        /// <summary>
        /// Throws when the validation manager finds no entry; IsDriver4IdForDevice catches this and
        /// turns it into null.
        /// </summary>
        private Core.Models.InfFileApiModels.Sections.Models.ModelsEntry GetMatchingModelsEntryForDevice(IDevice device, IInfFile infFile)
        {
            var displayEntry = _compatibilityValidationManager.MatchingModelsEntryForDevice(device, infFile);

            if (displayEntry != null)
            {
                return displayEntry;
            }

            string deviceName = device.DisplayName ?? "NULL";
            string infFilePath = infFile.InfFilePath ?? "NULL";
            
            throw new InvalidOperationException("Cannot find proper models entry for \"" + deviceName + "\" in file (path) = \"" + infFilePath + "\".");
        }
    }
}
