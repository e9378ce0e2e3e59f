/*
 * Puts content into named subdirectories of a temporary folder by copying a file, copying a
 * directory or extracting a zip archive. Each call returns the resulting file or directory. The
 * whole temporary folder can be deleted at once.
 */
using System.IO;
using System.Threading.Tasks;

namespace Installer.Core.Services.TemporaryDirectoryManagementService
{
    public interface ITempFolderManagementService
    {
        FileInfo CopyFileToTempSubDirectory(FileInfo sourceFile, string targetSubDirectoryName);

        Task<DirectoryInfo> CopyDirectoryToTempSubDirectoryAsync(DirectoryInfo sourceDirectory,
            string targetSubDirectoryName);

        Task<DirectoryInfo> ExtractFilesToTempSubDirectoryAsync(FileInfo zipFilePath, string targetSubDirectoryName);

        void DeleteTempFolder();
    }
}
