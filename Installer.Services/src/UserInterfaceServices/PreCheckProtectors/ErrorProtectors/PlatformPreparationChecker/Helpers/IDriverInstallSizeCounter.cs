using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers
{
    public interface IDriverInstallSizeCounter
    {
        /// <summary>
        /// Bytes the INF file's files need for the device, 0 when it cannot be told.
        /// </summary>
        long GetInstallationSize(IDevice device, IInfFile infFile);
    }
}
