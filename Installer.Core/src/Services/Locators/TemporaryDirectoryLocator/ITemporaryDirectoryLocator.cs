/*
 * Returns the temporary directory as a DirectoryInfo.
 */
using System.IO;

namespace Installer.Core.Services.Locators.TemporaryDirectoryLocator
{
    public interface ITemporaryDirectoryLocator
    {
        DirectoryInfo LocateTempDirectory();
    }
}
