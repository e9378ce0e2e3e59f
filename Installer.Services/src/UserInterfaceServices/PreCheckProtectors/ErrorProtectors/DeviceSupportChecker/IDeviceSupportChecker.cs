/*
 * Contract for checking whether the devices to install are supported, run either silently or with
 * the user interface; a non-null ExitCodeOnFailure after a check tells the caller to stop with
 * that code.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.ViewModels;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceSupportChecker
{
    public interface IDeviceSupportChecker
    {
        string UiStatusBarMessage { get; }

        /// <summary>
        /// Both failure properties stay null while no check has failed.
        /// </summary>
        BaseViewModel? ViewModelOnFailure { get; }

        WinExitCodes? ExitCodeOnFailure { get; }

        Task StartCheckingInSilentAsync(ICollection<DeviceDataBundle> devicesToCheck);

        Task StartCheckingWithUIAsync(ICollection<DeviceDataBundle> devicesToCheck);
    }
}
