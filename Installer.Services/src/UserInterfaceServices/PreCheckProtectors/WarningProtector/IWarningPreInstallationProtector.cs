/*
 * Contract that runs the warning protectors over the devices to install: one call returns the
 * protectors whose checks are broken, the other logs their findings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector
{
    public interface IWarningPreInstallationProtector
    {
        Task<ICollection<IWarningPreInstallProtector>> GetBrokenProtectorsAsync(ICollection<DeviceDataBundle> devicesToInstall);

        Task LogMessagesAboutBrokenProtectionsAsync(ICollection<DeviceDataBundle> devicesToInstall);
    }
}
