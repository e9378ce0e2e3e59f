/*
 * Finds the zip archives next to the installer executable and extracts each into its own subfolder
 * of the temporary folder. The resulting folder paths come through a lazy value, so the work
 * starts on its first await.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.TemporaryDirectoryManagementService;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.ResourcesManagers.DriverResourcesManager
{
    /// <summary>
    /// Unpacks, once, each zip archive in the installer's folder into a temporary subfolder named
    /// after it.
    /// </summary>
    public class DriverResourcesManager : IDriverResourcesManager
    {
        private readonly IInstallerLocator _installerLocator;
        private readonly ITempFolderManagementService _tempFolderManagementService;

        public DriverResourcesManager(IInstallerLocator installerLocator, ITempFolderManagementService tempFolderManagementService)
        {
            _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
            _tempFolderManagementService = tempFolderManagementService ?? throw new ArgumentNullException(nameof(tempFolderManagementService));
            // All callers share this one lazy value rather than each starting an extraction.
            DirectoriesWithUnzippedDriverFiles = new AsyncLazy<ICollection<string>>(UnzipDriverFilesAsync);
        }

        public AsyncLazy<ICollection<string>> DirectoriesWithUnzippedDriverFiles { get; }

        private async Task<ICollection<string>> UnzipDriverFilesAsync()
        {
            var directories = new List<string>();
            try
            {
                // Depth zero searches only the executable's own folder; names match without case,
                // so ".ZIP" files are found too.
                var archives = new FileLocator().GetFiles(_installerLocator.GetInstallerExeLocation(), "*.zip", 0).Select(path => new FileInfo(path));

                foreach (var archive in archives)
                {
                    // The subfolder takes the archive's name without its extension; for example,
                    // drivers.zip is extracted into a temporary subfolder named drivers,
                    // overwriting same-named files.
                    var directory = await _tempFolderManagementService
                        .ExtractFilesToTempSubDirectoryAsync(archive, Path.GetFileNameWithoutExtension(archive.Name))
                        .ConfigureAwait(false);
                    directories.Add(directory.FullName);
                }
            }
            catch (Exception ex)
            {
                // A failure ends the loop, but folders already extracted are still returned, so
                // callers get a partial or empty list instead of an exception.
                Logger.Exception(ex, "Something went wrong while unzipping driver files.");
            }

            return directories;
        }
    }
}
