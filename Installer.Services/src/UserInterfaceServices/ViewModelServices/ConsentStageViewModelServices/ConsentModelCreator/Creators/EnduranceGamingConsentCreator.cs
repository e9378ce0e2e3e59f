/*
 * Supplies the localized header and text for the EnduranceGaming consent type. It has no detailed
 * text, so ConsentModelCreator passes null through. DetailsBtnVisibilitySetter then hides the
 * details button for this consent.
 */
using Installer.Core.Resources.Languages;
using Installer.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator.Creators
{
    public class EnduranceGamingConsentCreator : IConsentCreator
    {
        /// <inheritdoc/>
        public ConsentType ConsentType
        {
            get { return ConsentType.EnduranceGaming; }
        }

        /// <inheritdoc/>
        public string ConsentHeader
        {
            get { return Lang.ConsentView_EnduranceGamingConsentHeader; }
        }

        /// <inheritdoc/>
        public string ConsentText
        {
            get { return Lang.ConsentView_EnduranceGamingConsentText; }
        }
        
        /// <inheritdoc/>
        public string ConsentDetailedText
        {
            // Null rather than a resource string, which is what hides the details button.
            get { return null; }
        }
    }
}
