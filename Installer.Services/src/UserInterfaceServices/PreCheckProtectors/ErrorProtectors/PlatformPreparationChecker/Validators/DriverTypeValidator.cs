/*
 * Blocks installing a legacy INF over a device whose current INF is DCH. A device is compared only
 * when both its INF in use and its matching installer INF are display INFs. Devices with a missing
 * or non-display INF are skipped rather than failed. The first device that matches the blocked
 * combination makes the check return false and stops the loop. A null collection, or any
 * exception, also yields false.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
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
    public class DriverTypeValidator : IDriverTypeValidator
    {
        public WinExitCodes ExitCodeOnError => WinExitCodes.DriverTypeBlocksInstallationFail;

        public ErrorStageViewModel ViewModelOnFailure => new ErrorStageViewModel(HandledExceptionType.DriverTypeBlocksInstallation);

        public async Task<bool> IsPlatformPreparedAsync(ICollection<DeviceDataBundle> devicesData)
        {
            try
            {
                if (devicesData is null)
                {
                    throw new ArgumentNullException(nameof(devicesData));
                }

                LogCheckStartingMsg();

                foreach (DeviceDataBundle dev in devicesData)
                {
                    // Both pattern tests must succeed before the type comparison runs. Other
                    // devices are passed over.
                    if (dev.InfUsedByDevice is DisplayInfFile usedDriver
                        && dev.MatchingInstallerInf is DisplayInfFile matchingDriver
                        && await IsIncorrectDriverTypeAsync(usedDriver, matchingDriver).ConfigureAwait(false)) 
                    {
                        LogAttemptToInstallDchOnLegacyDriver(dev.Device);
                        return false;
                    }
                }

                LogSuccessfulEndingMsg();

                return true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking types of the driver for devices.");
            }

            return false;
        }

        private static Task<bool> IsIncorrectDriverTypeAsync(DisplayInfFile usedDriver, DisplayInfFile matchingDriver)
        {
            // Fails only for the pairing of a DCH INF in use with a legacy matching INF. Every
            // other pairing is allowed.
            return Task.Run(() => usedDriver.GraphicsInfFileType == GraphicsInfFileType.Dch 
                                  && matchingDriver.IsLegacyInfFile());
        }

        private static void LogCheckStartingMsg()
        {
            Logger.Message("Checking types of the driver for device.");
        }

        private static void LogSuccessfulEndingMsg()
        {
            Logger.Message("Checking types of the driver has been successfully completed.");
        }

        private static void LogAttemptToInstallDchOnLegacyDriver(IDevice device)
        {
            // The block is logged at message level, not as an error.
            Logger.Message("Cannot install legacy/DC driver on DCH driver. Device = \"" + (device.DisplayName ?? "NULL") + "\".");
        }
    }
}
