using Installer.Models.ServiceModels;

namespace Installer.Models.InstallationStages
{
    /// <summary>
    /// The consent stage: its texts, the text shown now and the details button.
    /// </summary>
    public class ConsentStageModel
    {
        public ConsentModel ConsentModel { get; set; }

        public string ActualConsentText { get; set; }

        public string DetailsBtnText { get; set; }

        public bool IsShowDetailsBtnVisible { get; set; }
    }
}
