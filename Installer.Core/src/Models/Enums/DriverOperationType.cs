/*
 * Three driver operations, installation, uninstallation and rollback, numbered 0 to 2.
 */
namespace Installer.Core.Models.Enums
{
    public enum DriverOperationType
    {
        Installation,
        Uninstallation,
        Rollback
    }
}
