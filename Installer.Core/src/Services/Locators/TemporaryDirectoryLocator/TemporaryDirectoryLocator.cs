/*
 * Names the installer's working folder under the user's temporary path; the folder is not created
 * here.
 */
using System.IO;

namespace Installer.Core.Services.Locators.TemporaryDirectoryLocator
{
    public class TemporaryDirectoryLocator : ITemporaryDirectoryLocator
    {
        private const string InstallerTempDirectoryName = "Installer";

        public DirectoryInfo LocateTempDirectory()
        {
            return new DirectoryInfo(Path.Combine(Path.GetTempPath(), InstallerTempDirectoryName));
        }
    }
}
