/*
 * Collects the INF files stored with the installer. It locates the installer directory, searches
 * it up to four levels deep for *.inf files, keeps only the paths the location checker accepts and
 * passes them to the INF file factory. The private path step and the public parsing step each
 * catch and log their own errors and fall back to an empty list. As a result, a null directory, no
 * matches or a factory failure all reach the caller as an empty collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Services.Security.PathSecureLocationChecker;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector
{
    public class InstallerDirectoryDriverCollector : IInstallerDirectoryDriverCollector
    {
        private const int InstallerDirectorySearchingFolderDepth = 4;
        private readonly IInfFileFactory _infFileFactory;
        private readonly IInstallerLocator _installerLocator;
        private readonly IFileLocator _fileLocator;
        private readonly IPathSecureLocationChecker _pathSecureLocationChecker;

        public InstallerDirectoryDriverCollector(
            IInfFileFactory infFileFactory,
            IInstallerLocator installerLocator,
            IFileLocator fileLocator,
            IPathSecureLocationChecker pathSecureLocationChecker
        )
        {
            _infFileFactory = infFileFactory ?? throw new ArgumentNullException(nameof(infFileFactory));
            _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
            _fileLocator = fileLocator ?? throw new ArgumentNullException(nameof(fileLocator));
            _pathSecureLocationChecker = pathSecureLocationChecker ??
                                         throw new ArgumentNullException(nameof(pathSecureLocationChecker));
        }

        public async Task<ICollection<IInfFile>> GetInstallerDirectoryInfFilesAsync()
        {
            try
            {
                // The helper turns paths into FileInfo objects, and this line turns them back into
                // FullName strings, so the factory receives full paths. When the helper finds
                // nothing, the factory is still called, with an empty sequence.
                var installerDirectoryInfFilesPaths = (await GetInstallerDirectoryInfFilePathsAsync().ConfigureAwait(false)).Select(f => f.FullName);

                return await _infFileFactory.CreateInfFilesFromPathsAsync(installerDirectoryInfFilesPaths).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while collecting available INF files in Installer directory");
            }

            return new List<IInfFile>();
        }

        private async Task<ICollection<FileInfo>> GetInstallerDirectoryInfFilePathsAsync()
        {
            try
            {
                var rootDirectory = _installerLocator.LocateInstallerDirectory();
                if (rootDirectory == null)
                {
                    // Thrown only to reach the catch below, which logs it and returns an empty
                    // list.
                    throw new InvalidOperationException("Directory of the installer is NULL.");
                }

                // The location check runs on each path after the whole search finishes. Rejected
                // files are dropped silently, and the only thing reported is an empty result after
                // filtering.
                var infFilesPathsInDirectoryWithInstaller = (await Task.Run(
                    () => _fileLocator.GetFiles(
                        rootDirectory.FullName,
                        "*.inf",
                        InstallerDirectorySearchingFolderDepth
                    )
                ).ConfigureAwait(false)).Where(_pathSecureLocationChecker.IsSafeLocation).ToList();

                // This case logs a warning rather than an exception, so in the logs a directory
                // with no accepted INF files can be told apart from a failed search.
                if (infFilesPathsInDirectoryWithInstaller.Count == 0)
                {
                    string message =
                        $"The specified directory does not have any INF files. Directory root = \"{rootDirectory.FullName}\".";
                    Logger.Warning(message);

                    return new List<FileInfo>();
                }

                // Each accepted path is wrapped in a FileInfo, which gives the public method a
                // full path through FullName.
                return infFilesPathsInDirectoryWithInstaller.Select(path => new FileInfo(path)).ToList();
            }
            catch (Exception ex)
            {
                Logger.Exception(
                    ex,
                    "Something went wrong while searching paths of the INF files in Installer directory."
                );
            }

            return new List<FileInfo>();
        }
    }
}
