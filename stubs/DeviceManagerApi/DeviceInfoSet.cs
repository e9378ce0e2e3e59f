// Stand-in for the Windows device manager (SetupAPI device information sets). The machine's devices
// are read from the JSON file that the INSTALLER_DEVICES environment variable names; with no
// variable there are no devices.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi
{
    /// <summary>
    /// The devices of this machine. The file holds a JSON array of
    /// {"ClassGuid": "...", "Description": "...", "Properties": {"HardwareIds": [...], ...}}.
    /// </summary>
    public class DeviceInfoSet : IDisposable
    {
        public const string DevicesFileVariable = "INSTALLER_DEVICES";

        public DeviceInfoSet(bool presentDevicesOnly)
        {
            string devicesFile = Environment.GetEnvironmentVariable(DevicesFileVariable);
            if (string.IsNullOrEmpty(devicesFile))
            {
                return;
            }

            using var document = JsonDocument.Parse(File.ReadAllText(devicesFile));
            Devices = document.RootElement.EnumerateArray().Select(d => new DeviceInfo(d.Clone())).ToList();
        }

        public ICollection<DeviceInfo> Devices { get; } = new List<DeviceInfo>();

        /// <summary>
        /// Devices with no setup class.
        /// </summary>
        public IEnumerable<DeviceInfo> UnknownDevices => GetDevicesOfClass(Guid.Empty);

        public IEnumerable<DeviceInfo> GetDevicesOfClass(Guid classGuid)
        {
            return Devices.Where(d => d.ClassGuid == classGuid);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
