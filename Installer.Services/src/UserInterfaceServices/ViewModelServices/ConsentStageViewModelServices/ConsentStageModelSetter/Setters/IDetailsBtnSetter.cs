namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters
{
    /// <summary>
    /// Toggles the consent text between short and detailed.
    /// </summary>
    public interface IDetailsBtnSetter : ISetter
    {
    }
}
