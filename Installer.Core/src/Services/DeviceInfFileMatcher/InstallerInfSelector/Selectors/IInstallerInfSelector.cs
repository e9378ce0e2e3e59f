/*
 * One installer-side selection strategy: async lookups of the most suitable INF for a device and
 * the next matching one.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using System.Threading.Tasks;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors
{
    public interface IInstallerInfSelector
    {
        Task<IInfFile> GetMostSuitableInfAsync(IDevice device);

        Task<IInfFile> GetNextMatchingInfToDeviceAsync(IDevice device);
    }
}
