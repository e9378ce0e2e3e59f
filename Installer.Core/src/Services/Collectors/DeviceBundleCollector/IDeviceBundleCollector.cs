/*
 * Four DeviceDataBundle collections, each wrapped in an AsyncLazy, grouped by display, audio or
 * other devices and, for two of them, by driver in use; IDeviceBundleDetailsPreparer turns bundles
 * and a header into one string.
 */
using Installer.Core.Models;
using System.Collections.Generic;

namespace Installer.Core.Services.Collectors.DeviceBundleCollector
{
    public interface IDeviceBundleCollector
    {
        AsyncLazy<ICollection<DeviceDataBundle>> DisplayAndAudioDevicesSupportedByInstaller { get; }

        AsyncLazy<ICollection<DeviceDataBundle>> DisplayAndOtherDevicesSupportedByInstaller { get; }

        AsyncLazy<ICollection<DeviceDataBundle>> IntelDisplayDevicesSupportedByInstallerWithDriversInUse { get; }

        AsyncLazy<ICollection<DeviceDataBundle>> AudioDevicesSupportedByInstallerWithDriverInUse { get; }
    }

    public interface IDeviceBundleDetailsPreparer
    {
        string PrepareDetailedInfoAboutDeviceBundles(IEnumerable<DeviceDataBundle> deviceBundles, string header);
    }
}
