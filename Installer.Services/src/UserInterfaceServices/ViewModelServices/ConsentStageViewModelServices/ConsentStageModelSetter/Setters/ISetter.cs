using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters
{
    /// <summary>
    /// Sets one part of the consent stage; setters run by SettingOrder, lowest first.
    /// </summary>
    public interface ISetter
    {
        int SettingOrder { get; }

        void Set(ConsentStageModel consentStageModel);
    }

}
