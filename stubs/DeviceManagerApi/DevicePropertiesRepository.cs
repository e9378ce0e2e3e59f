// Stand-in for the Windows device property keys: the names of the properties in the
// INSTALLER_DEVICES file.
namespace Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi
{
    public static class DevicePropertiesRepository
    {
        public const string HardwareIds = "HardwareIds";
        public const string MatchingDeviceId = "MatchingDeviceId";
        public const string Manufacturer = "Manufacturer";
        public const string DriverVersion = "DriverVersion";
        public const string DriverInfPath = "DriverInfPath";
        public const string DeviceEnumeratorName = "Enumerator";
        public const string DeviceInstancePath = "InstanceId";
        public const string DriverKey = "DriverKey";
        public const string ProblemCode = "ProblemCode";
    }
}
