/*
 * Three AsyncLazy device collections: Intel graphics with other devices, Intel audio with other
 * devices, and graphics with other devices.
 */
using Installer.Core.Models;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using System.Collections.Generic;

namespace Installer.Core.Services.Collectors.DeviceCollector
{
    public interface IDevicesCollector
    {
        AsyncLazy<ICollection<IDevice>> IntelGfxAndOtherDevices { get; }

        AsyncLazy<ICollection<IDevice>> IntelAudioAndOtherDevices { get; }

        AsyncLazy<ICollection<IDevice>> GfxAndOtherDevices { get; }
    }
}
