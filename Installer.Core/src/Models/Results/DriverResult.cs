using Installer.Core.Models.Enums;

namespace Installer.Core.Models.Results
{
    /// <summary>
    /// The result of a driver operation, with the code the Windows call returned.
    /// </summary>
    public class DriverResult : IOperationResult
    {
        public OperationResult OperationResult { get; set; }

        public string ResultLogMessage { get; set; }

        public RebootType Reboot { get; set; }

        public int WinApiReturnCode { get; set; }
    }
}
