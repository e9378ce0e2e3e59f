/*
 * Reads the Version of an installed app: by exe path for exe apps, and for msi apps either by
 * installer path or by upgrade code.
 */
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector
{
    public interface IInstalledExeAppVersionCollector
    {
        Version GetVersion(string exeFilePath);
    }

    public interface IInstalledMsiAppVersionCollector
    {
        Version GetVersionUsingInstallerPath(string msiFilePath);

        Version GetVersionUsingUpgradeCode(string upgradeCode);
    }
}
