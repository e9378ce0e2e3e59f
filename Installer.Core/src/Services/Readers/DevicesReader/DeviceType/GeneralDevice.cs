/*
 * Wraps one device manager entry and exposes its properties; hardware IDs are parsed into
 * identifiers once, at construction, while every other property is read from the entry on each
 * access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.Factory;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceType
{
    /// <summary>
    /// A device read from the device manager; the other device types add to it.
    /// </summary>
    public class GeneralDevice : IDevice
    {
        /// <summary>
        /// One factory is shared by all device instances and subclasses, which parse their IDs with
        /// it.
        /// </summary>
        protected static readonly IIdentifierFactory IdentifierFactory = new IdentifierFactory();
        private readonly DeviceInfo _deviceInfo;

        public GeneralDevice(DeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
            // A device without the hardware IDs property gets an empty list, so the identifier
            // validator finds no models entry for it.
            HardwareIds = (deviceInfo.TryGetProperty<string[]>(DevicePropertiesRepository.HardwareIds) ?? Array.Empty<string>())
                .Select(IdentifierFactory.CreateIdentifier).ToList();
        }

        public Guid ClassGuid => _deviceInfo.ClassGuid;

        /// <summary>
        /// Each of these getters reads the device entry again on every call, so values are not
        /// cached, and repeated access repeats the lookup.
        /// </summary>
        public string DeviceDriverInfPath => _deviceInfo.TryGetProperty<string>(DevicePropertiesRepository.DriverInfPath);

        public string DriverKey => _deviceInfo.TryGetProperty<string>(DevicePropertiesRepository.DriverKey);

        public string DeviceInstancePath => _deviceInfo.TryGetProperty<string>(DevicePropertiesRepository.DeviceInstancePath);

        public string DisplayName => _deviceInfo.Description;

        public string Manufacturer => _deviceInfo.TryGetProperty<string>(DevicePropertiesRepository.Manufacturer);

        public string Version => _deviceInfo.TryGetProperty<string>(DevicePropertiesRepository.DriverVersion);

        /// <summary>
        /// The device manager names the driver's INF file by its full path in the driver store.
        /// </summary>
        public string DriverStoreLocationPath => DeviceDriverInfPath;

        public int? DeviceProblemCode => _deviceInfo.TryGetProperty<int?>(DevicePropertiesRepository.ProblemCode);

        /// <summary>
        /// True when the manufacturer equals any of the known names, ignoring case; a missing
        /// manufacturer gives false and does not throw.
        /// </summary>
        public bool IsIntelDevice => Constants.IntelManufacturerPossibleNames
            .Any(n => Manufacturer?.Equals(n, StringComparison.OrdinalIgnoreCase) ?? false);

        /// <summary>
        /// Most specific first, as the device manager lists them.
        /// </summary>
        public IList<IIdentifier> HardwareIds { get; }

        /// <summary>
        /// Hands out the underlying entry itself, so callers share it with this device.
        /// </summary>
        public DeviceInfo GetDeviceInfoData()
        {
            return _deviceInfo;
        }
    }
}
