/*
 * Asynchronously builds an IDevice from a DeviceInfo record.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using System.Threading.Tasks;

namespace Installer.Core.Services.Readers.DevicesReader
{
    public interface IDeviceFactory
    {
        Task<IDevice> CreateDeviceAsync(DeviceInfo deviceInfo);
    }
}
