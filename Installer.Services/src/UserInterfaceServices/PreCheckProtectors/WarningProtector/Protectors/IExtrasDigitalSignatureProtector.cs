/*
 * Adds no members to IWarningPreInstallProtector; ExtrasDigitalSignatureProtector implements it.
 */
namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors
{
    public interface IExtrasDigitalSignatureProtector : IWarningPreInstallProtector
    {
    }
}
