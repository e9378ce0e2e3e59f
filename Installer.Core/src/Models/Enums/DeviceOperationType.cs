/*
 * Four operations on a device, from StartOver (0) to Uninstallation (3).
 */
namespace Installer.Core.Models.Enums
{
    public enum DeviceOperationType
    {
        StartOver,
        Update,
        Repair,
        Uninstallation
    }
}
