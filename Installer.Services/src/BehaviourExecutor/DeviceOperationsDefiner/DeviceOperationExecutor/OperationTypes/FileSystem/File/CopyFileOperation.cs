/*
 * Copies a file to a destination through a copy step that subclasses supply, and reports success
 * or a failure shaped by StopOnErrors instead of throwing. RunAsync checks the source first,
 * awaits CopyFileAsync, and marks the operation executed only after the copy completes.
 * VerifyOperationResults then checks that the destination exists, and GetReverseOperations undoes
 * the copy by deleting the destination path. CopyFileOverwriteOperation supplies a copy that
 * overwrites an existing destination.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Installer.Core.Extensions;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.TemporaryDirectoryManagementService;
using Installer.Core.Utilities;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    /// <summary>
    /// Represents an operation of copying a file from the source path to the target one.
    /// </summary>
    public abstract class CopyFileOperation : FileOperation, IReversibleOperationOnFailure, IReversibleOperationOnUninstall, IVerifiableOperation
    {
        private readonly ITempFolderManagementService _tempFolderManagementService;
        private readonly string _sourcePath;

        public bool DisallowToRunAsReverse { get; set; }
        /// <summary>
        /// Each read builds a new FileInfo, so existence is checked against the disk at that moment
        /// and not against an earlier cached state.
        /// </summary>
        protected FileInfo SourceFile => new FileInfo(_sourcePath);
        protected FileInfo DestinationFile => new FileInfo(DestinationPath);
        protected CopyFileOperation(ITempFolderManagementService tempFolderManagementService, string sourcePath, string destinationPath)
            : base(destinationPath)
        {
            _tempFolderManagementService = tempFolderManagementService;
            _sourcePath = sourcePath ?? throw new ArgumentNullException(nameof(sourcePath));
        }

        /// <summary>
        /// Builds the delete on DestinationPath without checking whether RunAsync ran or succeeded.
        /// </summary>
        public IList<DriverOperation> GetReverseOperations()
        {
            return new List<DriverOperation>
            {
                new DeleteFileOperation(_tempFolderManagementService, DestinationPath)
            };
        }

        public override async Task<IOperationResult> RunAsync()
        {
            // A missing source is reported, not thrown. The result is StopWithErrors when
            // StopOnErrors is set and SuccessWithErrors otherwise, with no reboot requested.
            if (!SourceFile.Exists)
            {
                var failureResult = StopOnErrors
                    ? OperationResult.StopWithErrors
                    : OperationResult.SuccessWithErrors;
                var msg = "The '" + _sourcePath + "' source file doesn't exist.";
                return ResultHelpers.GetGeneralResult(failureResult, RebootType.None, msg);
            }
            try
            {
                await CopyFileAsync().ConfigureAwait(continueOnCapturedContext: false);
                // This is set only after the awaited copy completes. An exception skips it and
                // goes to the catch below.
                OperationHasBeenExecuted = true;
                return ResultHelpers.GetGeneralResult(OperationResult.Success, rebootType: RebootType, message: LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var msg = "Problem with copying of the '" + _sourcePath + "' file. Reason: " + e.Message + ".";
                return ResultHelpers.GetGeneralResult(StopOnErrors ? OperationResult.StopWithErrors : OperationResult.SuccessWithErrors, RebootType.None, msg);
            }
        }

        protected abstract Task CopyFileAsync();

        public void VerifyOperationResults()
        {
            DestinationFile.Refresh();

            // With StopOnErrors false, a missing destination is tolerated and nothing is thrown.
            if(!DestinationFile.Exists && StopOnErrors)
            {
                throw new DriverOperationException(string.Format("The '{0}' file did not copy successfully to '{1}'.", SourceFile, DestinationFile));
            }
        }

    }

    /// <summary>
    /// Represents an operation of copying a file from the source path to the target one with an overwrite if exists.
    /// </summary>
    public class CopyFileOverwriteOperation : CopyFileOperation
    {
        public override string OperationUiDescription
        {
            get
            {
                // FileInfo.ToString returns the path the FileInfo was created with, so the
                // localized format receives the source and destination paths.
                return string.Format(CultureInfo.InvariantCulture, Lang.OperationExecutor_CopyFileOverwriteDescription, SourceFile, DestinationFile);
            }
        }

        public override string OperationLoggerDescription
        {
            get
            {
                return $"Copy \"{SourceFile}\" file (overwrite) to \"{DestinationPath}\"";
            }
        }

        public CopyFileOverwriteOperation(ITempFolderManagementService tempFolderManagementService, string sourcePath, string destinationPath) : base(tempFolderManagementService, sourcePath, destinationPath)
        {

        }

        protected override Task CopyFileAsync()
        {
            // Runs the synchronous CopyTo extension on the thread pool so that RunAsync can await
            // it.
            return Task.Run(() => SourceFile.CopyTo(DestinationFile, FileOperationsExtensions.CopyOption.OverwriteIfExists));
        }
    }
}
