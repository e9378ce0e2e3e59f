/*
 * Dialog choices: three ways to force installation and one to cancel it.
 */
namespace Installer.Core.Models.Enums
{
    public enum UniversalDialogType
    {
        ForceInstallationWithoutDigitalSignature,
        ForceInstallationWithOlderDriver,
        ForceInstallationWithTheSameDriver,
        CancelInstallation
    }
}
