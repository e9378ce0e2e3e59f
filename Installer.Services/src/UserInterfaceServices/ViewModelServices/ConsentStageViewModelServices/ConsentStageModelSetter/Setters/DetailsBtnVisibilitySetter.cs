using System;

using Installer.Core.Utilities.Logging;
using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters
{
    /// <summary>
    /// Shows the details button only when the consent model has non-empty detailed text; for
    /// example Idca shows it and EnduranceGaming, whose detailed text is null, hides it.
    /// </summary>
    public class DetailsBtnVisibilitySetter : ISetter
    {
        public int SettingOrder
        {
            get { return 2; }
        }

        public void Set(ConsentStageModel consentStageModel)
        {
            try
            {
                if (consentStageModel == null)
                {
                    throw new ArgumentNullException(nameof(consentStageModel));
                }

                // A null ConsentModel also gives false, so the button is hidden rather than an
                // exception raised.
                consentStageModel.IsShowDetailsBtnVisible = !string.IsNullOrEmpty(consentStageModel.ConsentModel?.ConsentDetailedText);
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while setting visibility of the details button.");
            }
        }
    }
}
