/*
 * Returns a collection of InstalledAppInfo for installed apps.
 */
using Installer.Core.Models;
using System.Collections.Generic;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppsCollector
{
    public interface IInstalledAppsCollector
    {
        ICollection<InstalledAppInfo> CollectInstalledApps();
    }
}
