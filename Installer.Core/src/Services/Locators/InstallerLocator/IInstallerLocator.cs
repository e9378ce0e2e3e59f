/*
 * Finds the installer directory and the exe location, with or without its file name.
 */
using System.IO;

namespace Installer.Core.Services.Locators.InstallerLocator
{
    public interface IInstallerLocator
    {
        DirectoryInfo LocateInstallerDirectory();

        string GetInstallerExeLocation();
        string GetInstallerExeLocationWithFileName();
    }
}
