/*
 * Extracts a zip or cabinet archive into a destination directory and can later delete the files it
 * extracted. RunAsync resets a started flag, checks that the archive exists, then awaits
 * DecompressFileAsync, which rejects unsupported extensions and uses SetupAPI for .cab files or
 * ZipFile for the rest. Any exception there becomes a result shaped by StopOnErrors.
 * GetReverseOperations depends on the started flag and rereads the archive's entry list, so the
 * archive must still be at its source path when reversing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.TemporaryDirectoryManagementService;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.SetupApi;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    /// <summary>
    /// Decompresses a file to a directory.
    /// </summary>
    public class DecompressFileOperation : FileOperation, IReversibleOperationOnFailure, IReversibleOperationOnUninstall, IVerifiableOperation
    {
        private readonly ITempFolderManagementService _tempFolderManagementService;
        private readonly string _sourcePath;
        /// <summary>
        /// True once extraction has been attempted in the current run, even if it then failed, so a
        /// partial extraction can still be reversed.
        /// </summary>
        private bool _decompressionStarted;

        public bool DisallowToRunAsReverse { get; }

        public override string OperationUiDescription
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture,
                    Lang.OperationExecutor_DecompressFileDescription, SourceArchive.FullName, DestinationPath);
            }
        }

        public override string OperationLoggerDescription
        {
            get
            {
                return "Decompress \"" + SourceArchive?.FullName + "\" file to \"" + DestinationPath + "\"";
            }
        }

        private FileInfo SourceArchive
        {
            get
            {
                return new FileInfo(_sourcePath);
            }
        }

        public DecompressFileOperation(ITempFolderManagementService tempFolderManagementService, string sourcePath, string destinationPath)
            : base(destinationPath)
        {
            _tempFolderManagementService = tempFolderManagementService;
            _sourcePath = sourcePath ?? throw new ArgumentNullException(nameof(sourcePath));
        }
        public override async Task<IOperationResult> RunAsync()
        {
            // Cleared at the start of every run. Otherwise a run that fails before extracting
            // would keep an earlier run's flag and build deletes for files it never wrote.
            _decompressionStarted = false;

            // A missing archive gives StopWithErrors or SuccessWithErrors, as StopOnErrors says,
            // with no reboot, and leaves the flag false.
            if (!SourceArchive.Exists)
            {
                return ResultHelpers.GetGeneralResult(
                    StopOnErrors ? OperationResult.StopWithErrors : OperationResult.SuccessWithErrors,
                    RebootType.None,
                    "The '" + SourceArchive.FullName + "' archive doesn't exist.");
            }
            try
            {
                await DecompressFileAsync().ConfigureAwait(continueOnCapturedContext: false);
                OperationHasBeenExecuted = true;
                return ResultHelpers.GetGeneralResult(OperationResult.Success, rebootType: RebootType, message: LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var msg = "Problem with decompressing the '" + SourceArchive.FullName + "' file. Reason: " + e.Message + ".";
                return ResultHelpers.GetGeneralResult(StopOnErrors ? OperationResult.StopWithErrors : OperationResult.SuccessWithErrors, RebootType.None, msg);
            }
        }

        /// <summary>
        /// Checks only that the destination directory exists, not which files it holds. Without
        /// StopOnErrors nothing is thrown.
        /// </summary>
        public void VerifyOperationResults()
        {
            var destinationDirectory = new DirectoryInfo(DestinationPath);
            if (!destinationDirectory.Exists && StopOnErrors)
            {
                throw new DriverOperationException("The destination path '" + DestinationPath + "' for the decompressed archive doesn't exist.");
            }
        }

        public IList<DriverOperation> GetReverseOperations()
        {
            var reverseOperations = new List<DriverOperation>();
            // Nothing was extracted, for example because the archive was missing or its extension
            // unsupported, so there is nothing to delete.
            if (!_decompressionStarted)
            {
                return reverseOperations;
            }

            var destinationDirectory = new DirectoryInfo(DestinationPath);
            // A cabinet's files are listed through SetupAPI, a zip archive's through its entries.
            using var archive = IsCabinetFile(SourceArchive) ? null : ZipFile.Open(SourceArchive.FullName, ZipArchiveMode.Read);
            var extractedArchiveEntries = archive?.Entries.Select(entry => entry.FullName) ?? SetupApi.GetCabinetFileNames(SourceArchive.FullName);
            foreach (var archiveEntry in extractedArchiveEntries)
            {
                // Entry names are relative to the destination. With destination Out, the entry
                // drivers/a.inf becomes Out\drivers/a.inf, and each entry gets one
                // DeleteFileOperation.
                var extractedFilePath = System.IO.Path.Combine(destinationDirectory.FullName, archiveEntry);
                reverseOperations.Add(new DeleteFileOperation(_tempFolderManagementService, extractedFilePath));
            }
            return reverseOperations;
        }
        private static bool IsSupportedArchiveFile(FileInfo file)
        {
            // Compares the extension without its leading dot and ignores case. For example,
            // Drivers.ZIP gives ZIP, which matches zip.
            return SupportedExtensions.Any(supportedExtension =>
                file.Extension.TrimStart('.')
                    .Equals(supportedExtension, StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsCabinetFile(FileInfo file)
        {
            // The ".cab" literal includes the dot because FileInfo.Extension does. The match
            // ignores case, so .CAB also counts.
            return file.Extension.Equals(".cab", StringComparison.OrdinalIgnoreCase);
        }

        private async Task DecompressFileAsync()
        {
            // Thrown before the flag is set, so an unsupported archive gives a failed result and
            // no reverse operations.
            if (!IsSupportedArchiveFile(SourceArchive))
            {
                throw new DriverOperationException("The " + SourceArchive.FullName + " file is not a supported extractable archive.");
            }
            var destinationDirectory = new DirectoryInfo(DestinationPath);

            try
            {
                // Set before extraction starts, so if extraction throws midway,
                // GetReverseOperations still lists the archive's entries for deletion.
                _decompressionStarted = true;
                await Task.Run(() =>
                {
                    // Overwrites existing files in the destination. Cabinets are read through SetupAPI.
                    if (IsCabinetFile(SourceArchive))
                    {
                        SetupApi.ExtractCabinet(SourceArchive.FullName, destinationDirectory.FullName);
                    }
                    else
                    {
                        ZipFile.ExtractToDirectory(SourceArchive.FullName, destinationDirectory.FullName, true);
                    }
                }).ConfigureAwait(continueOnCapturedContext: false);

            }
            catch (Exception e)
            {
                // RunAsync turns the error into StopWithErrors or SuccessWithErrors, as StopOnErrors
                // says.
                throw new DriverOperationException("Problem with extracting the " + SourceArchive.FullName + " archive. Reason: " + e.Message + ".", e);
            }
        }
        /// <summary>
        /// Listed without dots because IsSupportedArchiveFile trims the dot before comparing.
        /// </summary>
        private static readonly string[] SupportedExtensions = { "zip", "cab" };
    }
}
