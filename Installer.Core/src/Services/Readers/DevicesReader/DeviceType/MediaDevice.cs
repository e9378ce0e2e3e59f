/*
 * A distinct type for media devices; it adds nothing to the general device.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceType
{
    public class MediaDevice : GeneralDevice
    {
        public MediaDevice(DeviceInfo deviceInfo) : base(deviceInfo)
        {
        }
    }
}
