/*
 * Converts a byte count into megabytes, for the disk space checks.
 */
namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers
{
    public interface IBytesToMegaBytesConverter
    {
        double ConvertBytesToMegabytes(long bytes);
    }
}
