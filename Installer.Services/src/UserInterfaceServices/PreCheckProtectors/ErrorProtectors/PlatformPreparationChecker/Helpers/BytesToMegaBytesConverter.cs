/*
 * Converts a byte count to binary megabytes as a double for disk-space reporting. A negative byte
 * count gives a negative result.
 */
namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers
{
    public class BytesToMegaBytesConverter : IBytesToMegaBytesConverter
    {
        public double ConvertBytesToMegabytes(long bytes)
        {
            // Divides twice by 1024, so 1 048 576 bytes gives 1.0.
            return (double)bytes / 1024 / 1024;
        }
    }
}
