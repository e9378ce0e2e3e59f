/*
 * Returns the driver store directory as a DirectoryInfo.
 */
using System.IO;

namespace Installer.Core.Services.Locators.DriverStoreLocator
{
    public interface IDriverStoreLocator
    {
        DirectoryInfo LocateDriverStoreDirectory();
    }
}
