/*
 * Packs an outcome, a reboot need and a log text into a driver result, the shape the operations
 * here return.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;

namespace Installer.Core.Utilities
{
    public static class ResultHelpers
    {
        public static IOperationResult GetGeneralResult(OperationResult result, RebootType rebootType, string message)
        {
            return new DriverResult
            {
                OperationResult = result,
                Reboot = rebootType,
                ResultLogMessage = message
            };
        }
    }
}
