/*
 * Lists the devices of one setup class as the concrete device type T, read lazily through an info
 * set that this object owns and disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi
{
    /// <summary>
    /// The devices of one setup class, built through the device factory on the first await.
    /// </summary>
    public class DeviceCategory<T> : IDisposable where T : class, IDevice
    {
        private readonly DeviceInfoSet _deviceInfoSet = new(true);
        private readonly IDeviceFactory _deviceFactory;
        private readonly Guid _classGuid;

        public DeviceCategory(IDeviceFactory deviceFactory, DeviceSetupClassType setupClassType)
        {
            _deviceFactory = deviceFactory ?? throw new ArgumentNullException(nameof(deviceFactory));
            // First throws when the setup class has no entry in the definitions map; if several
            // keys map to it, the first one enumerated wins.
            _classGuid = DeviceFactory.DeviceSetupClassesDefinitions.First(d => d.Value == setupClassType).Key;
            Devices = new AsyncLazy<ICollection<T>>(CreateDevicesAsync);
        }

        public AsyncLazy<ICollection<T>> Devices { get; }

        public void Dispose()
        {
            _deviceInfoSet.Dispose();
            GC.SuppressFinalize(this);
        }

        private async Task<ICollection<T>> CreateDevicesAsync()
        {
            var devices = await Task.WhenAll(_deviceInfoSet.GetDevicesOfClass(_classGuid).Select(_deviceFactory.CreateDeviceAsync)).ConfigureAwait(false);
            // Devices that the factory builds as another type, or returns as null, are dropped
            // here, so the list can be shorter than the number of devices in the class.
            return devices.OfType<T>().ToList();
        }
    }
}
