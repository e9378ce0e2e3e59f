/*
 * Finds INF files in the driver store and exposes them through lazy wrappers: one holds every INF
 * file found, and two hold filtered views with only the display or only the media INF files. The
 * filtered views are built by awaiting the all-files wrapper, so the driver store is searched by a
 * single factory method and never by the filters. Errors are logged and turn into empty
 * collections instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.Locators.DriverStoreLocator;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DriverCollector
{
    public class DriverStoreDriverCollector : IDriverStoreDriverCollector
    {
        /// <summary>
        /// This search depth is passed to the file locator for the driver store. The
        /// installer-directory and temporary-directory collectors use 4 and 2.
        /// </summary>
        private const int DriverStoreSearchingFolderDepth = 1;
        private readonly IDriverStoreLocator _driverStoreLocator;
        private readonly IFileLocator _fileLocator;
        private readonly IInfFileFactory _infFileFactory;

        public DriverStoreDriverCollector(
            IDriverStoreLocator driverStoreLocator,
            IFileLocator fileLocator,
            IInfFileFactory infFileFactory
        )
        {
            // A missing dependency fails at construction time, outside any try block. The
            // collection methods, by contrast, swallow their errors.
            _driverStoreLocator = driverStoreLocator ?? throw new ArgumentNullException(nameof(driverStoreLocator));
            _fileLocator = fileLocator ?? throw new ArgumentNullException(nameof(fileLocator));
            _infFileFactory = infFileFactory ?? throw new ArgumentNullException(nameof(infFileFactory));

            // The filtered wrappers' factory reads the all-files property, so that property is
            // assigned first.
            IntelInfFiles = new AsyncLazy<ICollection<IInfFile>>(
                GetIntelInfFilesAsync
            );
            IntelDisplayInfFiles = new AsyncLazy<ICollection<DisplayInfFile>>(
                SelectInfFilesAsync<DisplayInfFile>
            );
            IntelAudioInfFiles = new AsyncLazy<ICollection<MediaInfFile>>(
                SelectInfFilesAsync<MediaInfFile>
            );
        }

        public AsyncLazy<ICollection<IInfFile>> IntelInfFiles { get; }

        public AsyncLazy<ICollection<DisplayInfFile>> IntelDisplayInfFiles { get; }

        public AsyncLazy<ICollection<MediaInfFile>> IntelAudioInfFiles { get; }

        private async Task<ICollection<T>> SelectInfFilesAsync<T>()
            where T : IInfFile
        {
            try
            {
                // Each filtered view reuses the all-files wrapper instead of walking the driver
                // store again.
                var allInfFiles = await IntelInfFiles;

                var selectedInfFiles = new List<T>();
                foreach (var infFile in allInfFiles)
                {
                    // Filtering is done by runtime type, so subclasses of T are included. Null
                    // entries and files of other INF types are dropped, and a file that is neither
                    // display nor media appears only in the full collection.
                    if (infFile is T infFileOfType)
                    {
                        selectedInfFiles.Add(infFileOfType);
                    }
                }

                return selectedInfFiles;
            }
            catch (Exception ex)
            {
                Logger.Exception(
                    ex,
                    $"Something went wrong while searching for {typeof(T).Name} in DriverStore."
                );
            }

            return new List<T>();
        }

        private async Task<ICollection<IInfFile>> GetIntelInfFilesAsync()
        {
            try
            {
                // If the locator returns null, FullName throws. That lands in the catch and gives
                // an empty list, as does any locator or factory failure.
                var driverStoreDirectory = _driverStoreLocator.LocateDriverStoreDirectory();

                // The synchronous directory search runs on the thread pool so it does not block
                // the awaiting caller.
                var infFilesPaths = await Task.Run(
                    () => _fileLocator.GetFiles(
                        driverStoreDirectory.FullName,
                        "*.inf",
                        DriverStoreSearchingFolderDepth
                    )
                ).ConfigureAwait(false);

                return await _infFileFactory.CreateInfFilesFromPathsAsync(infFilesPaths).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while searching for Intel INF files in DriverStore.");
            }

            return new List<IInfFile>();
        }
    }
}
