/*
 * Runs copy-with-overwrite, delete and decompress operations through RunAsync,
 * VerifyOperationResults and their reverse operations, then checks how results are tallied per
 * device and per INF. Every operation gets the shared temp-folder service, and running the reverse
 * operations a forward operation hands back must restore what it changed. StopOnErrors decides
 * whether a failure reports StopWithErrors, which makes VerifyOperationResults throw
 * DriverOperationException, or SuccessWithErrors, which it lets pass. The summary tests show how
 * fatal and soft failures, error codes and reboot types combine, and what an empty summary
 * reports.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.DirectoryCopier;
using Installer.Core.Services.Locators.TemporaryDirectoryLocator;
using Installer.Core.Services.TemporaryDirectoryManagementService;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File;
using Xunit;
using static Installer.Tests.TestSupport;

namespace Installer.Tests
{
    public class OperationTests
    {
        /// <summary>
        /// A single static temp-folder service is shared by every operation in every test of this
        /// class.
        /// </summary>
        private static readonly ITempFolderManagementService TempFolder = new TempFolderManagementService(new TemporaryDirectoryLocator(), new DirectoryCopier());

        /// <summary>
        /// Runs the reverse operations in the order GetReverseOperations returns them, and fails at
        /// the first one that does not report Success. Applied to a delete, this undoes the delete
        /// itself.
        /// </summary>
        private static async Task RunAllAsync(IReversibleOperation operation)
        {
            foreach (var reverseOperation in operation.GetReverseOperations())
            {
                Assert.Equal(OperationResult.Success, (await reverseOperation.RunAsync()).OperationResult);
            }
        }

        [Fact]
        public async Task CopiesVerifiesAndUndoesWithABackup()
        {
            var folder = CreateTempFolder();
            string source = Path.Combine(folder.FullName, "driver.sys");
            // The target folder does not exist beforehand, so the copy has to create the
            // destination's directory.
            string destination = Path.Combine(folder.FullName, "target", "driver.sys");
            File.WriteAllText(source, "driver");
            var copy = new CopyFileOverwriteOperation(TempFolder, source, destination) { StopOnErrors = true };

            Assert.Equal(OperationResult.Success, (await copy.RunAsync()).OperationResult);
            copy.VerifyOperationResults();
            Assert.Equal("driver", File.ReadAllText(destination));

            // Undoing a copy to a new path is expected to be exactly one DeleteFileOperation on
            // the destination.
            var delete = (DeleteFileOperation)copy.GetReverseOperations().Single();
            Assert.Equal(OperationResult.Success, (await delete.RunAsync()).OperationResult);
            delete.VerifyOperationResults();
            Assert.False(File.Exists(destination));

            // Undoing the delete brings back the "driver" content, so the delete must have kept a
            // backup before removing the file.
            await RunAllAsync(delete);
            Assert.Equal("driver", File.ReadAllText(destination));
            // The backup is dropped only after the undo has used it.
            delete.RemoveBackups();
        }

        [Fact]
        public async Task UndoOfSameNamedDeletesRestoresEachFilesOwnContent()
        {
            var folder = CreateTempFolder();
            // Both files are named dup.sys, in folders x and y, and both deletes run before any
            // undo. Both backups therefore exist at once and must not overwrite each other.
            var deletes = new[] { "x", "y" }.Select(name =>
            {
                File.WriteAllText(Path.Combine(folder.CreateSubdirectory(name).FullName, "dup.sys"), "FROM " + name);
                return new DeleteFileOperation(TempFolder, Path.Combine(folder.FullName, name, "dup.sys"));
            }).ToList();

            foreach (var delete in deletes)
            {
                Assert.Equal(OperationResult.Success, (await delete.RunAsync()).OperationResult);
            }
            foreach (var delete in deletes)
            {
                await RunAllAsync(delete);
            }

            // Each folder gets its own content back, "FROM x" and "FROM y", not the last backup
            // taken.
            Assert.Equal("FROM x", File.ReadAllText(Path.Combine(folder.FullName, "x", "dup.sys")));
            Assert.Equal("FROM y", File.ReadAllText(Path.Combine(folder.FullName, "y", "dup.sys")));
        }

        [Fact]
        public async Task DecompressesVerifiesAndUndoes()
        {
            var folder = CreateTempFolder();
            var content = folder.CreateSubdirectory("content");
            File.WriteAllText(Path.Combine(content.FullName, "a.sys"), "a");
            // The upper-case .ZIP extension is expected to be recognised as a zip archive.
            string archive = Path.Combine(folder.FullName, "driver.ZIP");
            ZipFile.CreateFromDirectory(content.FullName, archive);
            string destination = Path.Combine(folder.FullName, "unpacked");
            var decompress = new DecompressFileOperation(TempFolder, archive, destination) { StopOnErrors = true };

            Assert.Equal(OperationResult.Success, (await decompress.RunAsync()).OperationResult);
            decompress.VerifyOperationResults();
            Assert.True(File.Exists(Path.Combine(destination, "a.sys")));

            // Undoing the decompression removes the unpacked files again.
            await RunAllAsync(decompress);
            Assert.False(File.Exists(Path.Combine(destination, "a.sys")));

            // The cabinet unpacks into the same destination after the zip undo has cleared it, and
            // keeps its bin subfolder.
            var decompressCabinet = new DecompressFileOperation(TempFolder, DataPath("driver.cab"), destination) { StopOnErrors = true };
            Assert.Equal(OperationResult.Success, (await decompressCabinet.RunAsync()).OperationResult);
            Assert.Equal("bin", File.ReadAllText(Path.Combine(destination, "bin", "b.sys")));
            await RunAllAsync(decompressCabinet);
            Assert.False(File.Exists(Path.Combine(destination, "bin", "b.sys")));
        }

        /// <summary>
        /// Every failure case runs twice: StopOnErrors true expects StopWithErrors, and false
        /// expects SuccessWithErrors.
        /// </summary>
        [Theory]
        [InlineData(true, OperationResult.StopWithErrors)]
        [InlineData(false, OperationResult.SuccessWithErrors)]
        public async Task MissingSourceOrArchiveFailsAsStopOnErrorsSays(bool stopOnErrors, OperationResult expected)
        {
            var folder = CreateTempFolder();
            string missing = Path.Combine(folder.FullName, "missing.zip");
            string unsupported = Path.Combine(folder.FullName, "driver.rar");
            File.WriteAllText(unsupported, "not an archive");
            string broken = Path.Combine(folder.FullName, "broken.zip");
            File.WriteAllText(broken, "not an archive");
            string destination = Path.Combine(folder.FullName, "out");

            var copy = new CopyFileOverwriteOperation(TempFolder, missing, destination) { StopOnErrors = stopOnErrors };
            var decompressMissing = new DecompressFileOperation(TempFolder, missing, destination) { StopOnErrors = stopOnErrors };
            var decompressUnsupported = new DecompressFileOperation(TempFolder, unsupported, destination) { StopOnErrors = stopOnErrors };
            var decompressBroken = new DecompressFileOperation(TempFolder, broken, destination) { StopOnErrors = stopOnErrors };
            // The failure cases are: a missing source for copy and for decompress, a .rar file, a
            // .zip file holding plain text, and a copy whose destination is an existing folder.
            var copyOntoFolder = new CopyFileOverwriteOperation(TempFolder, broken, folder.FullName) { StopOnErrors = stopOnErrors };

            Assert.Equal(expected, (await copy.RunAsync()).OperationResult);
            Assert.Equal(expected, (await decompressMissing.RunAsync()).OperationResult);
            Assert.Equal(expected, (await decompressUnsupported.RunAsync()).OperationResult);
            // An unsupported or unreadable archive reports the failure without marking the
            // operation as executed.
            Assert.False(decompressUnsupported.OperationHasBeenExecuted);
            Assert.Equal(expected, (await decompressBroken.RunAsync()).OperationResult);
            Assert.False(decompressBroken.OperationHasBeenExecuted);
            string copyFailure = (await copyOntoFolder.RunAsync()).ResultLogMessage;
            // Skips the 8 characters of "Reason: " and takes the next 10. Those must occur only
            // once in the message, so the failure reason is not written twice.
            string reasonStart = copyFailure.Substring(copyFailure.IndexOf("Reason: ") + 8, 10);
            Assert.Equal(copyFailure.IndexOf(reasonStart), copyFailure.LastIndexOf(reasonStart));
            // An operation that never ran offers nothing to undo.
            Assert.Empty(decompressUnsupported.GetReverseOperations());
            if (stopOnErrors)
            {
                // Only with StopOnErrors does verification turn the failed copy into a
                // DriverOperationException; otherwise it returns normally.
                Assert.Throws<DriverOperationException>(copy.VerifyOperationResults);
            }
            else
            {
                copy.VerifyOperationResults();
            }
        }

        /// <summary>
        /// Builds a bare result; the error code defaults to 0 when none is given.
        /// </summary>
        private static DriverResult Result(OperationResult result, RebootType reboot, int code = 0)
        {
            return new DriverResult { OperationResult = result, Reboot = reboot, WinApiReturnCode = code };
        }

        [Fact]
        public void TalliesResultsPerDeviceAndPerInf()
        {
            var deviceSummary = new DeviceOperationsSummary(3);
            var infSummary = new InfOperationsSummary(3);
            var results = new[]
            {
                Result(OperationResult.Success, RebootType.FinalReboot),
                Result(OperationResult.StopWithErrors, RebootType.None, 5),
                Result(OperationResult.SuccessWithErrors, RebootType.None)
            };
            foreach (var result in results)
            {
                // Both summaries get the same three results, each with no operation attached.
                deviceSummary.OperationsResults.Add((null, result));
                infSummary.OperationsResults.Add((null, result));
            }

            // StopWithErrors counts as fatal and SuccessWithErrors as soft. The fatal result's
            // code 5 becomes LastErrorCodeOnFatalFailure, and that one fatal failure makes
            // AllOperationsSucceeded false.
            Assert.Equal((1, 1, 5, false), (deviceSummary.FatalFailedOperationsAmount, deviceSummary.SoftFailedOperationsAmount, deviceSummary.LastErrorCodeOnFatalFailure, deviceSummary.AllOperationsSucceeded));
            // The summary result is StopWithErrors, from the fatal result. The reboot type is
            // FinalReboot from the first result, although the two later results carry None.
            Assert.Equal((OperationResult.StopWithErrors, RebootType.FinalReboot), (deviceSummary.SummaryOperationResult, deviceSummary.SummaryRebootType));
            // The INF summary tallies the same way but reports fatal failure through
            // SomeOperationsFatalFailed, here true.
            Assert.Equal((1, 1, 5, true), (infSummary.FatalFailedOperationsAmount, infSummary.SoftFailedOperationsAmount, infSummary.LastErrorCodeOnFatalFailure, infSummary.SomeOperationsFatalFailed));
            Assert.Equal((OperationResult.StopWithErrors, RebootType.FinalReboot), (infSummary.SummaryOperationResult, infSummary.SummaryRebootType));
        }

        [Fact]
        public void EmptySummaryHasNoResult()
        {
            // With no results added, both summary properties are null rather than a default
            // Success or None.
            Assert.Equal((null, null), (new DeviceOperationsSummary(1).SummaryOperationResult, new DeviceOperationsSummary(1).SummaryRebootType));
            Assert.Equal((null, null), (new InfOperationsSummary(1).SummaryOperationResult, new InfOperationsSummary(1).SummaryRebootType));
        }
    }
}
