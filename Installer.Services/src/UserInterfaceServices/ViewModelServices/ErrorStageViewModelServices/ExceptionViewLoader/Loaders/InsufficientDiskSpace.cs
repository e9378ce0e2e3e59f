namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders
{
    /// <summary>
    /// What the insufficient disk space error shows.
    /// </summary>
    public class InsufficientDiskSpace
    {
        /// <summary>
        /// Set by the disk space check on each run.
        /// </summary>
        public static double MissingSpaceInMb { get; set; }
    }
}
