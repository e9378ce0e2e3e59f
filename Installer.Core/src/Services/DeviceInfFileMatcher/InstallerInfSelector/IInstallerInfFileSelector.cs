/*
 * For a device, picks the most suitable installer INF file or the next matching one, and returns
 * the IInstallerInfSelector that fits the device.
 */
using Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using System.Threading.Tasks;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector
{
    public interface IInstallerInfFileSelector
    {
        Task<IInfFile> GetMostSuitableInfFileForDeviceAsync(IDevice device);

        Task<IInfFile> GetNextMatchingInfToDeviceAsync(IDevice device);

        IInstallerInfSelector GetMatchingInstallerSelectorForDevice(IDevice device);
    }
}
