/*
 * Toggles the consent view between its short and detailed text each time it is called. When the
 * button label equals the "show details" resource, the label becomes "hide details" and the
 * detailed text is shown. Otherwise the label becomes "show details" and the short text is
 * restored. An empty replacement text leaves the displayed text as it was. Errors, including a
 * null model or null label, are logged and the model is left unchanged.
 */
using System;

using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters
{
    public class DetailsBtnSetter : IDetailsBtnSetter
    {
        /// <summary>
        /// A lower value than DetailsBtnVisibilitySetter's 2.
        /// </summary>
        public int SettingOrder
        {
            get { return 1; }
        }

        public void Set(ConsentStageModel consentStageModel)
        {
            try
            {
                if (consentStageModel == null)
                {
                    throw new ArgumentNullException(nameof(consentStageModel));
                }

                // An ordinal, exact comparison; a null DetailsBtnText throws here, and the catch
                // then logs it without changing anything.
                if (consentStageModel.DetailsBtnText.Equals(Lang.ConsentView_ShowDetailsLabel, StringComparison.Ordinal))
                {
                    consentStageModel.DetailsBtnText = Lang.Common_HideDetailsLabel;

                    // Without detailed text, only the label changes and the short text stays on
                    // screen.
                    if (!string.IsNullOrEmpty(consentStageModel.ConsentModel?.ConsentDetailedText))
                    {
                        consentStageModel.ActualConsentText = consentStageModel.ConsentModel.ConsentDetailedText;
                    }
                }
                else
                {
                    // Any label other than the exact "show details" string, including the "hide
                    // details" one, leads here.
                    consentStageModel.DetailsBtnText = Lang.ConsentView_ShowDetailsLabel;

                    if (!string.IsNullOrEmpty(consentStageModel.ConsentModel?.ConsentText))
                    {
                        consentStageModel.ActualConsentText = consentStageModel.ConsentModel.ConsentText;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while setting details button.");
            }
        }
    }
}
