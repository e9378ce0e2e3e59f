/*
 * Collects INF files from the directories that the driver resources manager reports as holding
 * unzipped driver files. Each reported directory is mapped to its driver subfolder when one exists
 * directly beneath it, then searched two levels deep. The INF files parsed from each directory are
 * appended in directory order. Any exception stops the whole collection and throws away files
 * already gathered from earlier directories; it is logged and an empty list is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.ResourcesManagers.DriverResourcesManager;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector
{
    public class TemporaryDirectoryDriverCollector : ITemporaryDirectoryDriverCollector
    {
        private const int TempFolderDirectorySearchingFolderDepth = 2;
        private readonly IInfFileFactory _infFileFactory;
        private readonly IFileLocator _fileLocator;
        private readonly IDriverResourcesManager _driverResourcesManager;

        public TemporaryDirectoryDriverCollector(
            IInfFileFactory infFileFactory,
            IFileLocator fileLocator,
            IDriverResourcesManager driverResourcesManager
        )
        {
            _infFileFactory = infFileFactory ?? throw new ArgumentNullException(nameof(infFileFactory));
            _fileLocator = fileLocator ?? throw new ArgumentNullException(nameof(fileLocator));
            _driverResourcesManager = driverResourcesManager ?? throw new ArgumentNullException(nameof(driverResourcesManager));
        }

        public async Task<ICollection<IInfFile>> GetTemporaryDirectoryInfFilesAsync()
        {
            try
            {
                // The null-coalescing guard makes a null directory list behave like an empty one.
                var infFilesDirectoriesPaths = await GetInfFilesDirectoriesAsync().ConfigureAwait(false) ?? new List<string>();

                var infsInTempDir = new List<IInfFile>();
                // Directories are handled one at a time, and each search and parse is awaited
                // before the next begins.
                foreach (var dir in infFilesDirectoriesPaths)
                {
                    var infFilesPaths = await Task.Run(
                        () => _fileLocator.GetFiles(
                            dir,
                            "*.inf",
                            TempFolderDirectorySearchingFolderDepth
                        )
                    ).ConfigureAwait(false);

                    var infFiles = await _infFileFactory.CreateInfFilesFromPathsAsync(infFilesPaths).ConfigureAwait(false);

                    infsInTempDir.AddRange(infFiles);
                }

                return infsInTempDir;
            }
            catch (Exception ex)
            {
                Logger.Exception(
                    ex,
                    "Something went wrong while collecting available INF files in temporary directory."
                );
            }

            return new List<IInfFile>();
        }

        private static async Task<string> GetDriverFilesDirectoryPathAsync(string directoryPath)
        {
            // For a directory "C:\tmp\pkg" with a direct child matching
            // Constants.DriverFolderSubPath, the result is that child combined onto "C:\tmp\pkg".
            // Otherwise "C:\tmp\pkg" itself is returned and searched. The constant is used as a
            // search pattern against top-level child directories only.
            var directoryInfo = new DirectoryInfo(directoryPath);

            bool hasDriverDirectory = (await Task.Run(
                () =>
                    directoryInfo.GetDirectories(
                        Constants.DriverFolderSubPath,
                        SearchOption.TopDirectoryOnly
                    )
            ).ConfigureAwait(false)).Any();

            return hasDriverDirectory
                ? Path.Combine(directoryPath, Constants.DriverFolderSubPath)
                : directoryPath;
        }

        private async Task<ICollection<string>> GetInfFilesDirectoriesAsync()
        {
            // This method has no try block, so an exception from the manager or a directory lookup
            // propagates to the catch in the public method.
            var directoriesWithUnzippedDriverFiles = await _driverResourcesManager.DirectoriesWithUnzippedDriverFiles;

            var infFilesDirectories = new List<string>();

            foreach (var path in directoriesWithUnzippedDriverFiles)
            {
                // Null entries are skipped so they never reach the DirectoryInfo constructor,
                // which rejects null.
                if (path != null)
                {
                    infFilesDirectories.Add(
                        await GetDriverFilesDirectoryPathAsync(path).ConfigureAwait(false)
                    );
                }
            }

            return infFilesDirectories;
        }
    }
}
