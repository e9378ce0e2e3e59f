/*
 * For a device, finds the driver-store INF file in use and the unused Intel INF files, and returns
 * the IDriverStoreInfSelector that fits the device; that selector carries the same two async
 * lookups.
 */
using Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector.Selectors;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector
{
    public interface IDriverStoreInfFileSelector
    {
        Task<IInfFile> CollectDriverInUseForDeviceAsync(IDevice device);

        Task<ICollection<IInfFile>> CollectUnusedIntelDriversForDeviceAsync(IDevice device);

        IDriverStoreInfSelector GetMatchingDriverStoreSelectorForDevice(IDevice device);
    }
}
