/*
 * Finds the DriverStore directory on the system drive and throws InvalidOperationException if the
 * drive root cannot be determined or the directory does not exist.
 */
using System;
using System.IO;

namespace Installer.Core.Services.Locators.DriverStoreLocator
{
    public class DriverStoreLocator : IDriverStoreLocator
    {
        public virtual DirectoryInfo LocateDriverStoreDirectory()
        {
            DirectoryInfo driverStoreDirectory = new(GetDriverStorePath());

            ThrowExceptionWhenDirectoryDoesNotExist(driverStoreDirectory);

            return driverStoreDirectory;
        }

        private static string GetDriverStorePath()
        {
            return Path.Combine(GetSystemDrivePath(), Constants.DriverStorePathWithoutSystemDirectory);
        }

        private static string GetSystemDrivePath()
        {
            // Takes the root of the system folder, for example "C:\" from "C:\Windows\System32",
            // which GetDriverStorePath combines with
            // Constants.DriverStorePathWithoutSystemDirectory.
            string? systemDrivePath = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));

            if (systemDrivePath == null)
                throw new InvalidOperationException("An error occurred while getting the system disk name.");

            return systemDrivePath;
        }

        private static void ThrowExceptionWhenDirectoryDoesNotExist(DirectoryInfo directory)
        {
            // Existence is checked once here; the directory can still vanish before the caller
            // uses it.
            if (!directory.Exists)
                throw new InvalidOperationException($"No correct path to DriverStore. Path = \"{directory}\".");
        }
    }
}
