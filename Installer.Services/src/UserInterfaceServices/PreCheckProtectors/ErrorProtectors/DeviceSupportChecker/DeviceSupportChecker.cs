/*
 * Decides, on a thread-pool task, whether any device in the given collection has a matching
 * installer INF. If none does, or the collection is empty, it records a file-matching exit code
 * and error view model. If the check itself throws, it records a different exit code and view
 * model instead. The silent and UI entry points run the same check. Callers read ExitCodeOnFailure
 * and ViewModelOnFailure after awaiting the returned task. They stay null unless a failure was
 * recorded on this instance, and nothing here clears them again.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.ViewModels;
using Installer.ViewModels.InstallerStages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceSupportChecker
{
    public class DeviceSupportChecker : IDeviceSupportChecker
    {
        /// <summary>
        /// Status-bar text shown while this check runs, taken from the localized resources.
        /// </summary>
        public string UiStatusBarMessage => Lang.CheckingDriverStep_SearchingSupportedDevicesMsg;

        public BaseViewModel? ViewModelOnFailure { get; private set; }

        public WinExitCodes? ExitCodeOnFailure { get; private set; }

        /// <summary>
        /// Used when the check throws, which is a different outcome from "no device matched". It
        /// sets the SupportedDevicesCheck pair of exit code and view model.
        /// </summary>
        private void LogAndSetExitCodeAndViewModelOnFatalFailure(Exception ex)
        {
            Logger.Exception(ex, "Something went wrong while checking devices support.");

            ExitCodeOnFailure = WinExitCodes.SupportedDevicesCheckFail;
            ViewModelOnFailure = new ErrorStageViewModel(HandledExceptionType.SupportedDevicesCheck);
        }

        /// <summary>
        /// Used when the check completes but finds no device with a matching INF. The log text says
        /// a driver file is missing.
        /// </summary>
        private void LogAndSetExitCodeAndViewModelOnCheckerFailure()
        {
            Logger.Error("Could not find driver file.");

            ExitCodeOnFailure = WinExitCodes.FileMatchingFail;
            ViewModelOnFailure = new ErrorStageViewModel(HandledExceptionType.FileMatchingFail);
        }

        /// <summary>
        /// Silent mode performs exactly the UI-mode check, so it sets the same failure state.
        /// </summary>
        public Task StartCheckingInSilentAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            return StartCheckingWithUIAsync(devicesToCheck);
        }

        public Task StartCheckingWithUIAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            // Exceptions are caught inside the delegate, so the returned task completes normally
            // even when the check fails. Failure is visible only through the two properties.
            return Task.Run(() =>
            {
                try
                {
                    // One device with a non-null MatchingInstallerInf is enough to pass. All
                    // returns true for an empty collection, so an empty list fails here. A null
                    // collection makes All throw, and the catch below reports that as a fatal
                    // failure.
                    if (devicesToCheck.All(d => d.MatchingInstallerInf is null) || devicesToCheck.Count == 0)
                    {
                        LogAndSetExitCodeAndViewModelOnCheckerFailure();
                    }
                }
                catch (Exception ex)
                {
                    LogAndSetExitCodeAndViewModelOnFatalFailure(ex);
                }
            });
        }
    }
}
