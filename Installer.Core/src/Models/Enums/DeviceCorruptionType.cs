/*
 * Kinds of device problem, numbered 0 to 3, ending with NoCorruption.
 */
namespace Installer.Core.Models.Enums
{
    public enum DeviceCorruptionType
    {
        RegistryKeyCorruption,
        FilesCorruption,
        RebootRequired,
        NoCorruption
    };
}
