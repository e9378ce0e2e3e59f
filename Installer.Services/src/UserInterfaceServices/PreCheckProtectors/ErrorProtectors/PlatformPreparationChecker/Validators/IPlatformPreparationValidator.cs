using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.ViewModels.InstallerStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators
{
    /// <summary>
    /// A check that blocks the installation when the platform is not prepared for it.
    /// </summary>
    public interface IPlatformPreparationValidator
    {
        WinExitCodes ExitCodeOnError { get; }

        ErrorStageViewModel ViewModelOnFailure { get; }

        Task<bool> IsPlatformPreparedAsync(ICollection<DeviceDataBundle> devicesData);
    }
}
