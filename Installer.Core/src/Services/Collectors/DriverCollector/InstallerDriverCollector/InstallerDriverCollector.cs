/*
 * Chooses the INF files for the installer: it uses those found in the installer directory and
 * falls back to the temporary-directory collector only when that search yields none. The result is
 * exposed through a lazy wrapper created in the constructor. Any error is logged and yields an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector
{
    public class InstallerDriverCollector : IInstallerDriverCollector
    {
        private readonly IInstallerDirectoryDriverCollector _installerDirectoryDriverCollector;
        private readonly ITemporaryDirectoryDriverCollector _temporaryDirectoryDriverCollector;

        public InstallerDriverCollector(
            IInstallerDirectoryDriverCollector installerDirectoryDriverCollector,
            ITemporaryDirectoryDriverCollector temporaryDirectoryDriverCollector
        )
        {
            _installerDirectoryDriverCollector = installerDirectoryDriverCollector ?? throw new ArgumentNullException(nameof(installerDirectoryDriverCollector));
            _temporaryDirectoryDriverCollector = temporaryDirectoryDriverCollector ?? throw new ArgumentNullException(nameof(temporaryDirectoryDriverCollector));

            // Only the factory delegate is stored here. The directory searches are run by the
            // wrapper, not by the constructor.
            InstallerInfFiles = new AsyncLazy<ICollection<IInfFile>>(GetInstallerInfFilesAsync);
        }

        public AsyncLazy<ICollection<IInfFile>> InstallerInfFiles { get; }

        private async Task<ICollection<IInfFile>> GetInstallerInfFilesAsync()
        {
            try
            {
                var resultFromInstallerDirectorySearching = await _installerDirectoryDriverCollector.GetInstallerDirectoryInfFilesAsync().ConfigureAwait(false);

                // The installer-directory collector returns an empty list on its own failures, so
                // an error there also sends the search to the temporary directory. A non-empty
                // result means the temporary directory is never read.
                if (resultFromInstallerDirectorySearching.Count == 0)
                {
                    return await _temporaryDirectoryDriverCollector.GetTemporaryDirectoryInfFilesAsync().ConfigureAwait(false);
                }

                return resultFromInstallerDirectorySearching;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while searching for installer INF files.");
            }

            return new List<IInfFile>();
        }
    }
}
