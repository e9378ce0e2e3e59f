/*
 * Warning check that compares each device's installed INF version with the version of the
 * installer's matching INF. IsProtectionBrokenAsync collects the devices whose installed driver is
 * newer in _devicesWithNewerDriver. LogMessageWhenProtectionBroken writes one warning for each of
 * them, so it reports only the last check. CreateProtectorModel gives the question shown when the
 * check is broken.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors
{
    /// <summary>
    /// Reports a problem when a device's installed driver has a higher version than the
    /// installer's matching one. A failing check also counts as a problem.
    /// </summary>
    public class OlderDriverInstallProtector : IOlderDriverInstallProtector
    {
        /// <summary>
        /// Cleared at the start of each check, so it holds what the last check found.
        /// </summary>
        private readonly ICollection<DeviceDataBundle> _devicesWithNewerDriver = new List<DeviceDataBundle>();

        public HandledExceptionType ExceptionTypeWhenCannotContinue => HandledExceptionType.FailedToContinueOlderDriverCheck;

        public WinExitCodes ExitCodeWhenError => WinExitCodes.FailedToContinueOlderDriverCheck;

        public async Task<bool> IsProtectionBrokenAsync(ICollection<DeviceDataBundle> deviceToCheck)
        {
            try
            {
                Logger.Message("Checking whether an older driver is to be installed.");
                // Cleared before the null test, so a failed call leaves no devices from an earlier
                // run.
                _devicesWithNewerDriver.Clear();

                // A null collection throws here and is caught below; it is logged, and the method
                // returns true.
                if (deviceToCheck == null)
                {
                    throw new ArgumentNullException(nameof(deviceToCheck));
                }

                // Devices missing either driver or its version are skipped.
                await Task.Run(() =>
                {
                    // The list is filled on a thread-pool thread and read only after the await,
                    // once the task has finished.
                    foreach (DeviceDataBundle bundle in deviceToCheck)
                    {
                        // Null bundles are skipped, as are bundles with a missing INF or version
                        // on either side. Example: installed 2.0 against matching 1.5 adds the
                        // bundle; equal versions do not.
                        if (bundle?.InfUsedByDevice?.Version is { } usedVersion
                            && bundle.MatchingInstallerInf?.Version is { } matchingVersion
                            && usedVersion > matchingVersion)
                        {
                            _devicesWithNewerDriver.Add(bundle);
                        }
                    }
                }).ConfigureAwait(false);

                if (_devicesWithNewerDriver.Count > 0)
                {
                    return true;
                }

                Logger.Message("Checking older driver installation protection has been successfully completed.");
                return false;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while checking older driver installation protection.");
            }

            return true;
        }

        public PreProtectionBrokenModel CreateProtectorModel()
        {
            return new PreProtectionBrokenModel
            {
                Header = Lang.WarningView_SomethingIsNotRight,
                Description = Lang.WarningView_OlderDriverInstallationQuestion,
                IsYesButtonVisible = true,
                IsNoButtonVisible = true
            };
        }

        public void LogMessageWhenProtectionBroken()
        {
            foreach (DeviceDataBundle bundle in _devicesWithNewerDriver)
            {
                // Only bundles that passed the version test are in the list, so both INFs and
                // their versions are set here; only Device can be null.
                Logger.Warning("The installed driver is newer than the one to install. Device name = \"" + (bundle.Device?.DisplayName ?? "NULL")
                    + "\", installed version = \"" + bundle.InfUsedByDevice.Version + "\", version to install = \"" + bundle.MatchingInstallerInf.Version + "\".");
            }
        }
    }
}
