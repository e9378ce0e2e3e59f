/*
 * Kinds of DDInstall section, numbered 0 to 8 with Unknown last.
 */
namespace Installer.Core.Models.Enums
{
    public enum DDInstallSectionType
    {
        Main = 0,
        Components = 1,
        Events = 2,
        HW = 3,
        Interfaces = 4,
        Services = 5,
        Software = 6,
        WMI = 7,
        Unknown = 8
    }
}
