/*
 * Locates the extras subdirectory next to the installer executable and looks up component files
 * inside it, returning null whenever the installer location, the directory or the file is missing.
 */
using System;
using System.IO;
using System.Linq;
using Installer.Core.Extensions;
using Installer.Core.Services.Locators.InstallerLocator;

namespace Installer.Core.Services.Locators.ExtrasLocator
{
    public class ExtrasLocator : IExtrasLocator
    {
        private readonly IInstallerLocator _installerLocator;

        public ExtrasLocator(IInstallerLocator installerLocator)
        {
            _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
        }

        public virtual DirectoryInfo? LocateExtrasDirectory()
        {
            // The returned location is treated as a directory and combined with
            // Constants.InstallerExtrasResourcesSourceSubDirectory.
            string? installerDirectoryPath = _installerLocator.GetInstallerExeLocation();

            if (installerDirectoryPath == null)
                return null;

            string extrasDirectoryPath = GetExtrasDirectoryPath(installerDirectoryPath);

            return Directory.Exists(extrasDirectoryPath)
                ? new DirectoryInfo(extrasDirectoryPath)
                : null;
        }

        public string? GetComponentPath(string fileName)
        {
            // Re-locates the directory on every call and searches only its top-level files; the
            // match is a case-insensitive suffix of the full path, so "a.dll" also matches
            // "extra_a.dll", and the first such file wins.
            return LocateExtrasDirectory()?
                .GetFiles()
                .ToList()
                .FirstOrDefault(i => i.FullName.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))?
                .FullName;
        }

        private static string GetExtrasDirectoryPath(string installerDirectoryPath)
        {
            return Path.Combine(installerDirectoryPath, Constants.InstallerExtrasResourcesSourceSubDirectory);
        }
    }
}
