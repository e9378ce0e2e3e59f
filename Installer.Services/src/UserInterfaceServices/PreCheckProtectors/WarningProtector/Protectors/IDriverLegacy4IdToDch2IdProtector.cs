/*
 * Adds no members to IWarningPreInstallProtector; it only gives one protector its own type.
 */
namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors
{
    public interface IDriverLegacy4IdToDch2IdProtector : IWarningPreInstallProtector
    {
    }
}
