/*
 * Two readers that return a Version for an installer file, one taking an exe path and one an msi
 * path.
 */
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector
{
    public interface IExeAppFileVersionCollector
    {
        Version GetVersion(string exeFilePath);
    }

    public interface IMsiAppFileVersionCollector
    {
        Version GetVersion(string msiFilePath);
    }
}
