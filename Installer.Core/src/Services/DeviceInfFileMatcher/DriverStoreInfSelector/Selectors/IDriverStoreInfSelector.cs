/*
 * One driver-store selection strategy: asynchronously returns the INF file in use for a device and
 * the unused Intel INF files for it.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector.Selectors
{
    public interface IDriverStoreInfSelector
    {
        Task<IInfFile> CollectDriverInUseForDeviceAsync(IDevice device);
        Task<ICollection<IInfFile>> CollectUnusedIntelDriversForDeviceAsync(IDevice device);
    }
}
