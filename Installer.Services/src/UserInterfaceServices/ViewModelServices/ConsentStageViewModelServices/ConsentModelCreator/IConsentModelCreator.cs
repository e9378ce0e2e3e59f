/*
 * Builds the ConsentModel texts (header, text and detailed text) for one consent type.
 */
using Installer.Models.Enums;
using Installer.Models.ServiceModels;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator
{
    public interface IConsentModelCreator
    {
        ConsentModel Create(ConsentType consentType);
    }
}
