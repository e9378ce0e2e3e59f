/*
 * Collects one driver result per device and works out counts and overall outcomes from that list
 * each time a property is read, so nothing is cached. OperationsAmount is a target fixed at
 * construction and is never compared with the list, so it can differ from OperationsResults.Count.
 * Reset empties the list for reuse and keeps the target.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver
{
    public class DeviceOperationsSummary
    {
        /// <summary>
        /// Callers fill this list. A device added twice is kept twice, and each entry counts on its
        /// own in the derived totals.
        /// </summary>
        public IList<(IDevice device, DriverResult driverResult)> OperationsResults { get; } =
            new List<(IDevice, DriverResult)>();

        public DeviceOperationsSummary(int targetOperationsAmount)
        {
            OperationsAmount = targetOperationsAmount;
        }

        public int OperationsAmount { get; }
        public int FatalFailedOperationsAmount => OperationsResults.Count(
            o => o.driverResult.OperationResult == OperationResult.StopWithErrors);
        public int SoftFailedOperationsAmount => OperationsResults.Count(
            o => o.driverResult.OperationResult == OperationResult.SuccessWithErrors);
        /// <summary>
        /// When no entry stopped with errors, LastOrDefault yields a default tuple whose
        /// driverResult is null, so the ?. gives null instead of throwing.
        /// </summary>
        public int? LastErrorCodeOnFatalFailure => OperationsResults.LastOrDefault(o => o.driverResult.OperationResult == OperationResult.StopWithErrors).driverResult?.WinApiReturnCode;
        public bool SomeOperationsFatalFailed => FatalFailedOperationsAmount > 0;
        /// <summary>
        /// All returns true on an empty list, so a summary with no results reports that every
        /// operation succeeded.
        /// </summary>
        public bool AllOperationsSucceeded => OperationsResults.All(o => o.driverResult.OperationResult == OperationResult.Success);
        /// <summary>
        /// Takes the result with the highest enum value as the overall outcome, or null when no
        /// results have been added.
        /// </summary>
        public OperationResult? SummaryOperationResult => OperationsResults
            .OrderByDescending(o => o.driverResult.OperationResult).FirstOrDefault().driverResult?.OperationResult;
        /// <summary>
        /// Uses the highest reboot value among all results, or null on an empty list.
        /// </summary>
        public RebootType? SummaryRebootType => OperationsResults
            .OrderByDescending(o => o.driverResult.Reboot).FirstOrDefault().driverResult?.Reboot;

        /// <summary>
        /// Only the results are cleared. OperationsAmount keeps the value given at construction.
        /// </summary>
        public void Reset()
        {
            OperationsResults.Clear();
        }
    }
}
