/*
 * Changes only the copy step and the descriptions of the base copy operation: the copy runs on a
 * pool thread with the overwrite-if-newer option.
 */
using System.Globalization;
using System.Threading.Tasks;
using Installer.Core.Extensions;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.TemporaryDirectoryManagementService;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    /// <summary>
    /// Copies a file when the destination is missing or older than the source.
    /// </summary>
    public class CopyFileIfNewerOperation : CopyFileOperation
    {
        public CopyFileIfNewerOperation(ITempFolderManagementService tempFolderManagementService, string sourcePath, string destinationPath)
            : base(tempFolderManagementService, sourcePath, destinationPath)
        {
        }

        public override string OperationUiDescription =>
            string.Format(CultureInfo.InvariantCulture, Lang.OperationExecutor_CopyFileOverwriteDescription, SourceFile, DestinationFile);

        /// <summary>
        /// The log text names the destination path, while the UI text names the destination file.
        /// </summary>
        public override string OperationLoggerDescription => $"Copy \"{SourceFile}\" file (if newer) to \"{DestinationPath}\"";

        protected override Task CopyFileAsync()
        {
            // The CopyTo extension with this option decides what counts as newer and what happens
            // when the destination is missing.
            return Task.Run(() => SourceFile.CopyTo(DestinationFile, FileOperationsExtensions.CopyOption.OverwriteIfNewer));
        }
    }
}
