namespace Installer.Services.ApplicationServices.AppExitCodeSelector
{
    public interface IMupModeEnableChecker
    {
        /// <summary>
        /// Null when it cannot be told.
        /// </summary>
        bool? IsEnabled();
    }
}
