/*
 * Four named options for securing app startup, numbered 0 to 3.
 */
namespace Installer.Core.Models.Enums
{
    public enum AppStartupSecurerType
    {
        Bitlocker,
        TrustedPlatformModule,
        AppInstance,
        AppLocation
    }
}
