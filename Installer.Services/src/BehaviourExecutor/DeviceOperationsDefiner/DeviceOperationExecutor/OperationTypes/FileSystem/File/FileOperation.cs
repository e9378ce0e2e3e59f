/*
 * Abstract layer between FileSystemOperation and the file operations, which only passes the
 * destination path on to the base constructor.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    public abstract class FileOperation : FileSystemOperation
    {
        protected FileOperation(string destinationPath) : base(destinationPath)
        {

        }
    }
}
