/*
 * Asynchronously pairs the given devices with drivers, returning DeviceDataBundle objects.
 */
using Installer.Core.Models;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.DeviceInfFileMatcher
{
    public interface IDeviceInfFileMatcher
    {
        Task<ICollection<DeviceDataBundle>> MatchDriversForDevicesAsync(IEnumerable<IDevice> devices);
    }
}
