namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers
{
    public class BytesToMegaBytesConverter : IBytesToMegaBytesConverter
    {
        public double ConvertBytesToMegabytes(long bytes)
        {
            // Divides twice by 1024, so 1 048 576 bytes gives 1.0; the float cast loses precision
            // for large byte counts.
            return (float)bytes / 1024 / 1024;
        }
    }
}
