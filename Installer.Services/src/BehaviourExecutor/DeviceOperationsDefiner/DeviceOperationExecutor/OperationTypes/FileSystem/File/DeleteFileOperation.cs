/*
 * Deletes a file after first copying it into a temporary backup folder, so that the deletion can
 * be reversed. RunAsync treats a missing file as success and does nothing. Otherwise it takes the
 * backup, deletes the file on the thread pool and marks the operation executed.
 * GetReverseOperations uses the backup to copy the file back and adds a folder operation on the
 * file's directory. RemoveBackups deletes the backup copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.TemporaryDirectoryManagementService;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.Folder;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    public class DeleteFileOperation : FileOperation, IReversibleOperationWhichCreatesBackup, IReversibleOperationOnFailure, IVerifiableOperation
    {
        private readonly ITempFolderManagementService _tempFolderManagementService;
        /// <summary>
        /// Null until a backup succeeds. GetReverseOperations and RemoveBackups return early while
        /// it is null.
        /// </summary>
        private FileInfo _backupFile;

        public override string OperationUiDescription
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, Lang.OperationExecutor_DeleteFileDescription, DestinationPath);
            }
        }

        public override string OperationLoggerDescription
        {
            get
            {
                return "Delete \"" + DestinationPath + "\" file";
            }
        }

        private FileInfo DeletedFile
        {
            get
            {
                return new FileInfo(DestinationPath);
            }
        }

        public DeleteFileOperation(ITempFolderManagementService tempFolderManagementService, string destinationPath) : base(destinationPath)
        {
            _tempFolderManagementService = tempFolderManagementService;
        }

        public override async Task<IOperationResult> RunAsync()
        {
            // A file that is already missing counts as success: no backup is taken and
            // OperationHasBeenExecuted stays unset.
            if (!DeletedFile.Exists)
            {
                return ResultHelpers.GetGeneralResult(OperationResult.Success, rebootType: RebootType, message: LoggerMessageOnSuccess);
            }

            try
            {
                // The backup runs before the delete, so if the backup throws, the file stays in
                // place and the catch reports the failure.
                CreateBackupOfDeletedFile();
                await Task.Run(() =>
                {
                    DeletedFile.Delete();
                }).ConfigureAwait(continueOnCapturedContext: false);

                OperationHasBeenExecuted = true;
                return ResultHelpers.GetGeneralResult(OperationResult.Success, rebootType: RebootType, message: LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var failureResult = StopOnErrors ? OperationResult.StopWithErrors : OperationResult.SuccessWithErrors;
                var msg = "Problem with deleting the " + DeletedFile.FullName + " file. Reason: " + e.Message + ".";
                return ResultHelpers.GetGeneralResult(failureResult, RebootType.None, msg);
            }
        }

        public void VerifyOperationResults()
        {
            // Throws whenever the file is still there, whatever StopOnErrors is set to.
            if (System.IO.File.Exists(DestinationPath))
            {
                throw new DriverOperationException("The " + DestinationPath + " file still exists (it should be deleted).");
            }
        }

        public IList<DriverOperation> GetReverseOperations()
        {
            // Without a backup there is nothing to restore, for example when the file was already
            // absent during RunAsync.
            if (_backupFile == null)
            {
                return new List<DriverOperation>();
            }
            return new List<DriverOperation>
            {
                new CopyFileIfNewerOperation(_tempFolderManagementService, sourcePath: _backupFile.FullName, destinationPath: DeletedFile.FullName),
                new DeleteFolderOperation(_tempFolderManagementService, DeletedFile.DirectoryName, false)
            };
        }

        public void RemoveBackups()
        {
            // A missing backup is ignored, so calling this twice does no harm.
            if (_backupFile == null || !_backupFile.Exists)
            {
                return;
            }
            _backupFile.Delete();
        }

        private void CreateBackupOfDeletedFile()
        {
            try
            {
                _backupFile = _tempFolderManagementService.CopyFileToTempSubDirectory(DeletedFile, @"SmartInstallerTestData\InstallationRevertBackup");
            }
            catch (Exception e)
            {
                // Logs a warning, then rethrows with the original stack so that the catch in
                // RunAsync turns it into a failed result.
                Logger.Warning("Problem with creating a backup of the '" + DestinationPath + "' file. Reason: " + e.Message);
                throw;
            }
        }

    }
}
