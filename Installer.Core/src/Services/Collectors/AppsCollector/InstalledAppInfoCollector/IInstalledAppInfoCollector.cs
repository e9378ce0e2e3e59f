/*
 * Installed-app lookups: InstalledAppInfo from a product code, a nullable product code from an
 * upgrade code, and ReverseFormat, which maps one code string to another.
 */
using Installer.Core.Models;
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector
{
    public interface IInstalledAppInfoCollector
    {
        InstalledAppInfo CollectInfoAboutApp(Guid productCode);
    }

    public interface IProductCodeFinder
    {
        Guid? Find(string upgradeCode);
    }

    public interface IUpgradeCodeFormatChanger
    {
        string ReverseFormat(string code);
    }
}
