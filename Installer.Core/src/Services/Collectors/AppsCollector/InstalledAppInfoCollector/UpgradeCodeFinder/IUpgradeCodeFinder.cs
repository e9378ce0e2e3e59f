/*
 * Finds an upgrade code from a product code; the nullable Guid allows no result.
 */
using System;
namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.UpgradeCodeFinder
{
    public interface IUpgradeCodeFinder
    {
        Guid? Find(string productCode);
    }
}
