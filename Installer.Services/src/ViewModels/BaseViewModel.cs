namespace Installer.ViewModels
{
    /// <summary>
    /// What every stage of the installer's window shows.
    /// </summary>
    public abstract class BaseViewModel
    {
    }
}
