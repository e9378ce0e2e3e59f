using System;
using System.IO;

namespace Installer.Core.Services.Locators.InstallerLocator
{
    public class InstallerLocator : IInstallerLocator
    {
        public DirectoryInfo LocateInstallerDirectory()
        {
            return new DirectoryInfo(GetInstallerExeLocation());
        }

        public string GetInstallerExeLocation()
        {
            return Path.GetDirectoryName(GetInstallerExeLocationWithFileName());
        }

        /// <summary>
        /// The running program's file, the one host fact the other members derive from.
        /// </summary>
        public virtual string GetInstallerExeLocationWithFileName()
        {
            return Environment.ProcessPath;
        }
    }
}
