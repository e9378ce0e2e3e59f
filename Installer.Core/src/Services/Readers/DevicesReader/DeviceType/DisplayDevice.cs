/*
 * Adds to the general device the ID by which the installed driver matched a display device.
 */
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceType
{
    public class DisplayDevice : GeneralDevice
    {
        public DisplayDevice(DeviceInfo deviceInfo) : base(deviceInfo)
        {
            string matchingDeviceId = deviceInfo.TryGetProperty<string>(DevicePropertiesRepository.MatchingDeviceId);
            // An absent or empty property leaves MatchingDeviceId null, so callers must check for
            // null before comparing it.
            MatchingDeviceId = string.IsNullOrEmpty(matchingDeviceId) ? null : IdentifierFactory.CreateIdentifier(matchingDeviceId);
        }

        /// <summary>
        /// The ID that the installed driver matched the device by.
        /// </summary>
        public IIdentifier MatchingDeviceId { get; }
    }
}
