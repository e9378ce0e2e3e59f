/*
 * Adds no members to IPlatformPreparationValidator; it only gives one validator its own type.
 */
namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators
{
    public interface IDriverLegacy4IdToDch2IdValidator : IPlatformPreparationValidator
    {
    }
}
