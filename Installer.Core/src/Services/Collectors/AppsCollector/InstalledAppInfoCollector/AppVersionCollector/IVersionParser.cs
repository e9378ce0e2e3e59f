/*
 * Turns a version string into a System.Version.
 */
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector
{
    public interface IVersionParser
    {
        Version ParseVersion(string stringVersion);
    }
}
