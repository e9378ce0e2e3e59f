/*
 * Turns a set of IDevice objects and a header into one descriptive string.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using System.Collections.Generic;

namespace Installer.Core.Services.Collectors.DeviceCollector
{
    public interface IDeviceDetailsPreparer
    {
        string PrepareDetailedInfoAboutDevices(IEnumerable<IDevice> devices, string header);
    }
}
