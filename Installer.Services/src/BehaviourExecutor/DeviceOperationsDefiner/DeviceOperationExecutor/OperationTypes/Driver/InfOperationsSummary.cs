/*
 * Tallies driver results per INF file and works out counts and overall outcomes from the list each
 * time a property is read. The constructor only records a target count, which stays independent of
 * how many results are added: a target of 4 with 2 results still reports OperationsAmount 4. Reset
 * clears the results and leaves the target.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver
{
    public class InfOperationsSummary
    {
        /// <summary>
        /// Every derived property scans this list, and an INF file added twice is counted twice.
        /// </summary>
        public IList<(IInfFile infFile, DriverResult driverResult)> OperationsResults { get; } =
            new List<(IInfFile, DriverResult)>();

        public InfOperationsSummary(int targetOperationsAmount)
        {
            OperationsAmount = targetOperationsAmount;
        }

        public int OperationsAmount { get; }
        public int FatalFailedOperationsAmount => OperationsResults.Count(
            o => o.driverResult.OperationResult == OperationResult.StopWithErrors);
        public int SoftFailedOperationsAmount => OperationsResults.Count(
            o => o.driverResult.OperationResult == OperationResult.SuccessWithErrors);
        /// <summary>
        /// Gives the code of the last StopWithErrors entry in insertion order. With no such entry,
        /// the default tuple's null driverResult makes the result null.
        /// </summary>
        public int? LastErrorCodeOnFatalFailure => OperationsResults.LastOrDefault(o => o.driverResult.OperationResult == OperationResult.StopWithErrors).driverResult?.WinApiReturnCode;
        public bool SomeOperationsFatalFailed => FatalFailedOperationsAmount > 0;
        /// <summary>
        /// This is also true on an empty list, since All holds when there is nothing to check.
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

        public void Reset()
        {
            OperationsResults.Clear();
        }
    }
}
