/*
 * Yields the registry keys that a driver's INF adds, as RegistryKeyBundle items built from a
 * DriverDataBundle.
 */
using System.Collections.Generic;
using Installer.Core.Models;

namespace Installer.Core.Services.RegistryKeysServices
{
    public interface IInfFileRegistryKeyReader
    {
        IEnumerable<RegistryKeyBundle> ReadAddRegistryKeysForDevice(DriverDataBundle driverDataBundle);
    }
}
