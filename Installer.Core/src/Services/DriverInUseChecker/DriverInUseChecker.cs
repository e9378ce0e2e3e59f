/*
 * Decides whether any collected device has its driver store location equal to a given INF path,
 * using the devices collector injected through the constructor.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Collectors.DeviceCollector;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.DriverInUseChecker
{
    public class DriverInUseChecker : IDriverInUseChecker
    {
        private readonly IDevicesCollector _devicesCollector;

        public DriverInUseChecker(IDevicesCollector devicesCollector)
        {
            _devicesCollector = devicesCollector ?? throw new ArgumentNullException(nameof(devicesCollector));
        }

        public async Task<bool> IsDriverInUseByAnyDeviceAsync(string infFilePath)
        {
            try
            {
                // Matches the whole path case-insensitively; devices with no location never match,
                // and any exception yields false, so false also covers a failed check.
                return (await _devicesCollector.IntelGfxAndOtherDevices)
                    .Any(d => d.DriverStoreLocationPath?.Equals(infFilePath, StringComparison.OrdinalIgnoreCase) ?? false);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while checking if INF file is in use by any device.");
            }

            return false;
        }
    }
}
