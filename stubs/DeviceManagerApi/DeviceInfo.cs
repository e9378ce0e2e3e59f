// Stand-in for one device of the Windows device manager, read from the INSTALLER_DEVICES file.
using System;
using System.Text.Json;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi
{
    public class DeviceInfo
    {
        private readonly JsonElement _device;

        public DeviceInfo(JsonElement device)
        {
            _device = device;
            Description = ReadString(device, "Description");
            string classGuid = ReadString(device, "ClassGuid");
            ClassGuid = string.IsNullOrEmpty(classGuid) ? Guid.Empty : Guid.Parse(classGuid);
        }

        public string Description { get; }

        public Guid ClassGuid { get; }

        /// <summary>
        /// The property under the key, or the type's default when the device has none.
        /// </summary>
        public T TryGetProperty<T>(string key)
        {
            return _device.TryGetProperty("Properties", out var properties)
                   && properties.TryGetProperty(key, out var property)
                ? property.Deserialize<T>()
                : default;
        }

        private static string ReadString(JsonElement device, string name)
        {
            return device.TryGetProperty(name, out var value) ? value.GetString() : null;
        }
    }
}
