using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors
{
    /// <summary>
    /// A check that asks the user before installing when it is broken.
    /// </summary>
    public interface IWarningPreInstallProtector
    {
        HandledExceptionType ExceptionTypeWhenCannotContinue { get; }

        WinExitCodes ExitCodeWhenError { get; }

        Task<bool> IsProtectionBrokenAsync(ICollection<DeviceDataBundle> deviceToCheck);

        PreProtectionBrokenModel CreateProtectorModel();

        /// <summary>
        /// Logs what the last check found.
        /// </summary>
        void LogMessageWhenProtectionBroken();
    }
}
