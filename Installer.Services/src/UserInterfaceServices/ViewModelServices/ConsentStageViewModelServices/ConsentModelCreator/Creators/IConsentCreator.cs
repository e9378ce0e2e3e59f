using Installer.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator.Creators
{
    /// <summary>
    /// The texts of one kind of consent.
    /// </summary>
    public interface IConsentCreator
    {
        ConsentType ConsentType { get; }

        string ConsentHeader { get; }

        string ConsentText { get; }

        string ConsentDetailedText { get; }
    }
}
