/*
 * Holds the fixed message stating that a driver lacks a digital signature.
 */
namespace Installer.Services
{
    public static class Constants
    {
        public const string DriverDigitalSignatureMissingMessage = "At least one driver is not signed digitally.";
    }
}
