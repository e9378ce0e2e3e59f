/*
 * Lists installed AppX packages, checks whether a package exists by name, and has separate steps
 * to prepare an AppX package by name and to launch one.
 */
using Installer.Core.Models;
using System.Collections.Generic;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppXPackageCollector
{
    public interface IAppXPackageCollector
    {
        ICollection<AppXPackageInfo> InstalledAppXPackages { get; }

        bool PackageExist(string packageName);

        void LaunchAppX();

        void PrepareAppXToLaunch(string packageName);
    }
}
