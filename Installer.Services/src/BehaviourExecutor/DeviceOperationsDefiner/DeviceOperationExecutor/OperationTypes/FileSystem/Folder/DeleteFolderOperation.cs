/*
 * A driver step that deletes the folder at its destination path and reports the outcome as a
 * driver result; a failure becomes an error that stops the installation or not, as StopOnErrors
 * says.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.TemporaryDirectoryManagementService;
using Installer.Core.Utilities;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.Folder
{
    /// <summary>
    /// Deletes a folder: only an empty one, unless deleteNotEmptyFolder is set. Folders get no
    /// backup, so the temporary folder service is not used.
    /// </summary>
    public class DeleteFolderOperation : FileSystemOperation
    {
        private readonly bool _deleteNotEmptyFolder;

        public DeleteFolderOperation(ITempFolderManagementService tempFolderManagementService, string destinationPath, bool deleteNotEmptyFolder)
            : base(destinationPath)
        {
            _deleteNotEmptyFolder = deleteNotEmptyFolder;
        }

        public override string OperationUiDescription =>
            string.Format(CultureInfo.InvariantCulture, Lang.OperationExecutor_DeleteFileDescription, DestinationPath);

        public override string OperationLoggerDescription => "Delete \"" + DestinationPath + "\" folder";

        public override async Task<IOperationResult> RunAsync()
        {
            var folder = new DirectoryInfo(DestinationPath);
            // A missing folder, or a non-empty one while deleteNotEmptyFolder is off, counts as
            // success with nothing changed, so OperationHasBeenExecuted stays false.
            if (!folder.Exists || (!_deleteNotEmptyFolder && folder.EnumerateFileSystemInfos().Any()))
            {
                return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType, LoggerMessageOnSuccess);
            }

            try
            {
                // The delete is recursive only when non-empty folders are allowed; otherwise a
                // folder that gains content after the check makes Delete throw, which is caught
                // below.
                await Task.Run(() => folder.Delete(_deleteNotEmptyFolder)).ConfigureAwait(false);
                OperationHasBeenExecuted = true;
                return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType, LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var mode = StopOnErrors ? OperationResult.StopWithErrors : OperationResult.SuccessWithErrors;
                // A failure asks for no reboot, whatever RebootType says, and carries the
                // exception's message in place of the success text.
                return ResultHelpers.GetGeneralResult(mode, RebootType.None, "Problem with deleting the " + DestinationPath + " folder. Reason: " + e.Message + ".");
            }
        }
    }
}
