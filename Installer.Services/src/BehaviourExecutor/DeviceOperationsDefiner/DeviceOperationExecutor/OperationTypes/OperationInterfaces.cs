using System;
using System.Collections.Generic;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes
{
    /// <summary>
    /// An operation that gives the operations which undo it.
    /// </summary>
    public interface IReversibleOperation
    {
        IList<DriverOperation> GetReverseOperations();
    }

    /// <summary>
    /// Undone when the installation fails.
    /// </summary>
    public interface IReversibleOperationOnFailure : IReversibleOperation
    {
    }

    /// <summary>
    /// Undone when the driver is uninstalled.
    /// </summary>
    public interface IReversibleOperationOnUninstall : IReversibleOperation
    {
    }

    public interface IReversibleOperationWhichCreatesBackup
    {
        void RemoveBackups();
    }

    public interface IVerifiableOperation
    {
        /// <summary>
        /// Throws a DriverOperationException when the operation did not do its work.
        /// </summary>
        void VerifyOperationResults();
    }

    public class DriverOperationException : Exception
    {
        public DriverOperationException(string message) : base(message)
        {
        }

        public DriverOperationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
