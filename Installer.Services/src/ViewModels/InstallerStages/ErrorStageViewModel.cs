using Installer.Core.Models.Enums;

namespace Installer.ViewModels.InstallerStages
{
    /// <summary>
    /// The error stage, shown for the handled exception it was given.
    /// </summary>
    public class ErrorStageViewModel : BaseViewModel
    {
        public ErrorStageViewModel(HandledExceptionType handledExceptionType)
        {
            HandledExceptionType = handledExceptionType;
        }

        public HandledExceptionType HandledExceptionType { get; }
    }
}
