/*
 * A distinct type for devices built as unknown; it adds nothing to the general device.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceType
{
    public class UnknownDevice : GeneralDevice
    {
        public UnknownDevice(DeviceInfo deviceInfo) : base(deviceInfo)
        {
        }
    }
}
