/*
 * Checks that ConsentModelCreator picks the creator registered for a consent type, and that the
 * details setters switch a ConsentStageModel between short and detailed consent text.
 * DetailsBtnVisibilitySetter runs first and decides whether the details button shows. Each
 * DetailsBtnSetter call then swaps both the button label and the displayed text.
 */
using Installer.Core.Resources.Languages;
using Installer.Models.Enums;
using Installer.Models.InstallationStages;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator.Creators;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters;
using Xunit;

namespace Installer.Tests
{
    public class ConsentTests
    {
        [Fact]
        public void CreatesConsentTextsAndTogglesDetails()
        {
            var creator = new ConsentModelCreator(new IConsentCreator[] { new IdcaConsentCreator(), new EnduranceGamingConsentCreator() });
            // The stage starts with the show-details label, so the first toggle moves to the hide
            // label and the detailed text.
            var stage = new ConsentStageModel { ConsentModel = creator.Create(ConsentType.Idca), DetailsBtnText = Lang.ConsentView_ShowDetailsLabel };
            var detailsBtnSetter = new DetailsBtnSetter();

            new DetailsBtnVisibilitySetter().Set(stage);
            detailsBtnSetter.Set(stage);
            Assert.True(stage.IsShowDetailsBtnVisible);
            Assert.Equal((Lang.Common_HideDetailsLabel, Lang.ConsentView_IcipConsentDetailedText), (stage.DetailsBtnText, stage.ActualConsentText));

            // A second call on the same stage flips back to the show label and the short text.
            detailsBtnSetter.Set(stage);
            Assert.Equal((Lang.ConsentView_ShowDetailsLabel, Lang.ConsentView_IcipConsentText), (stage.DetailsBtnText, stage.ActualConsentText));
        }

        [Fact]
        public void HidesDetailsButtonWithoutDetailedText()
        {
            var creator = new ConsentModelCreator(new IConsentCreator[] { new EnduranceGamingConsentCreator() });
            // Visibility starts true, so the setter has to clear it actively when there is no
            // detailed text.
            var stage = new ConsentStageModel { ConsentModel = creator.Create(ConsentType.EnduranceGaming), IsShowDetailsBtnVisible = true };

            new DetailsBtnVisibilitySetter().Set(stage);

            Assert.Equal(Lang.ConsentView_EnduranceGamingConsentHeader, stage.ConsentModel.ConsentHeader);
            Assert.False(stage.IsShowDetailsBtnVisible);
            // With only the endurance gaming creator registered, Create returns null for Idca
            // rather than throwing.
            Assert.Null(creator.Create(ConsentType.Idca));
        }
    }
}
