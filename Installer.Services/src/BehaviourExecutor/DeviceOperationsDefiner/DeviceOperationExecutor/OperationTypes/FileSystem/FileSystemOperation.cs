namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem
{
    /// <summary>
    /// Base type for steps on a file or a folder at DestinationPath.
    /// </summary>
    public abstract class FileSystemOperation : DriverOperation
    {
        protected FileSystemOperation(string destinationPath)
        {
            DestinationPath = destinationPath;
        }

        public string DestinationPath { get; }
    }
}
