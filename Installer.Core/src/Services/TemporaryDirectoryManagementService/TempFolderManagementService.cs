/*
 * Creates subfolders under the located temporary folder and fills them by copying a file, copying
 * a folder or extracting a zip, and deletes the whole temporary folder on request. Every subfolder
 * goes through one helper that roots the given name at the temporary folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Installer.Core.Services.DirectoryCopier;
using Installer.Core.Services.Locators.TemporaryDirectoryLocator;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.TemporaryDirectoryManagementService
{
    public class TempFolderManagementService : ITempFolderManagementService
    {
        private readonly ITemporaryDirectoryLocator _temporaryDirectoryLocator;
        private readonly IDirectoryCopier _directoryCopier;

        public TempFolderManagementService(ITemporaryDirectoryLocator temporaryDirectoryLocator, IDirectoryCopier directoryCopier)
        {
            _temporaryDirectoryLocator = temporaryDirectoryLocator ?? throw new ArgumentNullException(nameof(temporaryDirectoryLocator));
            _directoryCopier = directoryCopier ?? throw new ArgumentNullException(nameof(directoryCopier));
        }

        public FileInfo CopyFileToTempSubDirectory(FileInfo sourceFile, string targetSubDirectoryName)
        {
            if (sourceFile == null) throw new ArgumentNullException(nameof(sourceFile));

            // Each copy gets a folder of its own, so same-named files never replace each other.
            var targetDirectory = CreateTempSubDirectory(Path.Combine(targetSubDirectoryName, Guid.NewGuid().ToString("N")));
            // The returned FileInfo points at the copy, shaped like <temp>\name\<32 hex
            // digits>\file.inf, since the "N" format writes the GUID without hyphens.
            return sourceFile.CopyTo(Path.Combine(targetDirectory.FullName, sourceFile.Name), true);
        }

        public async Task<DirectoryInfo> CopyDirectoryToTempSubDirectoryAsync(DirectoryInfo sourceDirectory, string targetSubDirectoryName)
        {
            if (sourceDirectory == null) throw new ArgumentNullException(nameof(sourceDirectory));

            var targetDirectory = CreateTempSubDirectory(targetSubDirectoryName);
            // The copier runs on a pool thread; a false result becomes an IOException, so callers
            // see a single failure path, while the created target folder stays in place.
            bool copied = await Task.Run(() => _directoryCopier.Copy(sourceDirectory, targetDirectory, true)).ConfigureAwait(false);

            return copied
                ? targetDirectory
                : throw new IOException($"Cannot copy \"{sourceDirectory.FullName}\" to \"{targetDirectory.FullName}\".");
        }

        public async Task<DirectoryInfo> ExtractFilesToTempSubDirectoryAsync(FileInfo zipFilePath, string targetSubDirectoryName)
        {
            if (zipFilePath == null) throw new ArgumentNullException(nameof(zipFilePath));

            var targetDirectory = CreateTempSubDirectory(targetSubDirectoryName);
            // Same-named files already in the folder are overwritten, so extracting into an
            // existing name replaces files instead of failing.
            await Task.Run(() => ZipFile.ExtractToDirectory(zipFilePath.FullName, targetDirectory.FullName, true)).ConfigureAwait(false);
            return targetDirectory;
        }

        public void DeleteTempFolder()
        {
            try
            {
                // Errors are logged and swallowed so that cleanup never throws to the caller; a
                // folder that does not exist is left alone.
                var tempDirectory = _temporaryDirectoryLocator.LocateTempDirectory();
                if (tempDirectory.Exists)
                {
                    tempDirectory.Delete(true);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while deleting temporary folder.");
            }
        }

        private DirectoryInfo CreateTempSubDirectory(string targetSubDirectoryName)
        {
            if (targetSubDirectoryName == null) throw new ArgumentNullException(nameof(targetSubDirectoryName));

            // CreateDirectory also makes missing parents and returns an existing folder as is, so
            // repeated calls with one name share one folder.
            return Directory.CreateDirectory(Path.Combine(_temporaryDirectoryLocator.LocateTempDirectory().FullName, targetSubDirectoryName));
        }
    }
}
