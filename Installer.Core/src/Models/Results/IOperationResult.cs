/*
 * Result of an operation: its outcome, a log message and the reboot needed.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Models.Results
{
    public interface IOperationResult
    {
        OperationResult OperationResult { get; set; }

        string ResultLogMessage { get; set; }

        RebootType Reboot { get; set; }
    }
}
