/*
 * Describes one installed device: its setup class, driver key, INF and driver store paths, display
 * name, manufacturer, version, optional problem code and hardware identifiers. It also has a flag
 * for Intel devices and a method that returns the device's DeviceInfo record.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceType
{
    public interface IDevice
    {
        Guid ClassGuid { get; }
        string DeviceDriverInfPath { get; }
        string DriverKey { get; }
        string DeviceInstancePath { get; }
        string DisplayName { get; }
        string Manufacturer { get; }
        string Version { get; }
        string DriverStoreLocationPath { get; }
        int? DeviceProblemCode { get; }
        bool IsIntelDevice { get; }
        IList<IIdentifier> HardwareIds { get; }
        DeviceInfo GetDeviceInfoData();
    }
}
