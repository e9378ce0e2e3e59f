using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes
{
    /// <summary>
    /// One step of a driver installation.
    /// </summary>
    public abstract class DriverOperation
    {
        /// <summary>
        /// Whether a failure of this step stops the installation or only counts as an error.
        /// </summary>
        public bool StopOnErrors { get; set; }

        /// <summary>
        /// The reboot a successful run asks for.
        /// </summary>
        public RebootType RebootType { get; set; }

        public string LoggerMessageOnSuccess { get; set; }

        public bool OperationHasBeenExecuted { get; protected set; }

        public OperationsGroup RelatedGroup { get; protected set; }

        public abstract string OperationUiDescription { get; }

        public abstract string OperationLoggerDescription { get; }

        public abstract Task<IOperationResult> RunAsync();
    }
}
