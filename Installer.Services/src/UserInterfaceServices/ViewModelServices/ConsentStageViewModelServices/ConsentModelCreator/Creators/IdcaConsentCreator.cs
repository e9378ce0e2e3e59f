/*
 * Supplies the localized header, text and detailed text for the Idca consent type, taken from the
 * Icip resource entries. Because the detailed text is present, DetailsBtnVisibilitySetter shows
 * the details button. DetailsBtnSetter can then swap that text in.
 */
using Installer.Core.Resources.Languages;
using Installer.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator.Creators
{
    public class IdcaConsentCreator : IConsentCreator
    {
        /// <inheritdoc/>
        public ConsentType ConsentType
        {
            get { return ConsentType.Idca; }
        }

        /// <inheritdoc/>
        public string ConsentHeader
        {
            get { return Lang.ConsentView_IcipConsentHeader; }
        }

        /// <inheritdoc/>
        public string ConsentText
        {
            get { return Lang.ConsentView_IcipConsentText; }
        }

        /// <inheritdoc/>
        public string ConsentDetailedText
        {
            get { return Lang.ConsentView_IcipConsentDetailedText; }
        }
    }
}
