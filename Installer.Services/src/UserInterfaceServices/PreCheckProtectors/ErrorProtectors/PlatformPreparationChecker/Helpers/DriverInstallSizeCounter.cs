/*
 * Estimates how many bytes a driver install needs for one device. It adds a figure for the main
 * INF to a figure for each additional component, then adds ten percent. The INF passed in is kept
 * in _infFile, and the destination-path helpers read it to resolve the DestinationDirs section.
 * GetInstallationSize therefore must set it before they run, and overlapping calls on one instance
 * would share that field. The helpers measure files that already exist at the resolved destination
 * paths, and files that are absent count as zero. Each method catches its own exceptions, logs
 * them and returns 0 or null, so an error lowers the estimate instead of propagating.
 */
using Installer.Core.Helpers;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Models.InfFileApiModels.Sections.DestinationDirs;
using Installer.Core.Models.InfFileApiModels.Sections.DirectivesSections.Files.CopyFiles;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers
{
    public partial class DriverInstallSizeCounter : IDriverInstallSizeCounter
    {
        /// <summary>
        /// Validator for models entries.
        /// </summary>
        private readonly ICompatibilityValidationManager _compatibilityValidationManager;

        /// <summary>
        /// Converter for changing bytes to MB.
        /// </summary>
        private readonly IBytesToMegaBytesConverter _bytesToMegaBytesConverter;

        /// <summary>
        /// The INF currently being measured. It is null until GetInstallationSize runs. While it is
        /// null, GetCopyFilesDestination returns null and CheckFileSizeForFileName logs an error
        /// and returns 0.
        /// </summary>
        private IInfFile? _infFile;

        public DriverInstallSizeCounter(ICompatibilityValidationManager compatibilityValidationManager, IBytesToMegaBytesConverter bytesToMegaBytesConverter)
        {
            // Both dependencies are required; a null argument fails construction immediately
            // rather than at first use.
            _compatibilityValidationManager = compatibilityValidationManager ?? throw new ArgumentNullException(nameof(compatibilityValidationManager));
            _bytesToMegaBytesConverter = bytesToMegaBytesConverter ?? throw new ArgumentNullException(nameof(bytesToMegaBytesConverter));
        }

        /// <summary>
        /// Gets driver installation needed size.
        /// </summary>
        /// <param name="device">Display device instance.</param>
        /// <param name="infFile">INF windows display driver instance for managing files.</param>
        /// <returns>Needed size in bytes.</returns>
        public virtual long GetInstallationSize(IDevice device, IInfFile infFile)
        {
            try
            {
                if (device is null)
                {
                    throw new ArgumentNullException(nameof(device));
                }

                // Must be stored before the size helpers run, because they read the destination
                // directories from _infFile rather than taking the file as an argument.
                _infFile = infFile ?? throw new ArgumentNullException(nameof(infFile));

                Logger.Message("Checking how much space needs the specified .INF file. Path = " + _infFile.InfFilePath);

                long requiredDiskSpaceForMainFile = GetRequiredDiskSpaceForMainFile(_infFile, device);
                // Each additional component of the device is measured separately and the results
                // are summed. A device with no additional components contributes 0 here.
                long requiredDiskSpaceForSecondaryFiles = GetAdditionalComponents(device).Select(c => GetRequiredDiskSpaceForMainFile(c, device)).Sum();
                long requiredDiskSpace = requiredDiskSpaceForMainFile + requiredDiskSpaceForSecondaryFiles;
                // Adds ten percent using integer arithmetic, so the remainder is truncated.
                // Example: 5 000 000 bytes becomes 5 000 000 + 500 000 = 5 500 000, and 15 bytes
                // becomes 15 + 1 = 16.
                long requiredDiskSpaceTakingClusterSizeOnAccount = requiredDiskSpace + (requiredDiskSpace * 10 / 100);

                Logger.Message("Checking how much disk space needs the specified .INF file has completed.");
                return requiredDiskSpaceTakingClusterSizeOnAccount;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                Logger.Message("Checking how much disk space needs the specified .INF file has failed.");
            }

            // Reached on any exception, including a null device or INF. Callers therefore see 0
            // both for a failure and for nothing to install.
            return 0;
        }

        /// <summary>
        /// Calculates required disk space for <see cref="CopyFilesSection"/> sections.
        /// </summary>
        /// <param name="copyFilesSections">The preloaded <see cref="CopyFilesSection"/> sections.</param>
        /// <returns> Required free space </returns>
        private long CheckFilesSizeForCopyFilesSections(ICollection<CopyFilesSection> copyFilesSections)
        {
            try
            {
                if (copyFilesSections is null)
                {
                    throw new ArgumentNullException(nameof(copyFilesSections));
                }

                long requiredFreeSpace = 0;

                // Walks every entry of every section and adds up the sizes of files already
                // present at their destinations. Entries whose file does not exist add nothing.
                foreach (CopyFilesSection copyFilesSection in copyFilesSections)
                {
                    foreach (CopyFilesListEntry copyFilesEntry in copyFilesSection.CopyFilesListEntries)
                    {
                        // When no DestinationDirs entry matches the section name, the directory
                        // part becomes empty. The path is then just the file name, which
                        // File.Exists resolves against the current working directory.
                        string destinationFilePath = Path.Combine(
                            GetCopyFilesDestination(copyFilesSection.CopyFilesSectionName) ?? string.Empty,
                            copyFilesEntry.DestinationFileName);

                        if (File.Exists(destinationFilePath))
                        {
                            requiredFreeSpace += destinationFilePath.GetSizeOfFile();
                        }
                    }
                }

                return requiredFreeSpace;
            }
            catch(Exception ex)
            {
                // Any exception discards the partial sum gathered so far, and the method returns
                // 0.
                Logger.Exception(ex);
            }

            return 0;
        }

        /// <summary>
        /// Calculates required disk space for single file name.
        /// </summary>
        /// <param name="fileName">Single full file name.</param>
        /// <returns> Required free space </returns>
        private long CheckFileSizeForFileName(string fileName)
        {
            try
            {
                if (fileName is null)
                {
                    throw new ArgumentNullException(nameof(fileName));
                }

                // Uses the INF's DefaultDestDir, not a per-section entry. If that directory is
                // missing, the exception below is logged and the result is 0.
                DestinationDirsSection? destinationDirsSection = _infFile?.DestinationDirsSection;

                if (destinationDirsSection?.DefaultDestDir?.Directory is null)
                {
                    throw new InvalidOperationException("The DestinationDirs section does not contain DefaultDestDirId for fileName: " + fileName);
                }

                string destinationFilePath = Path.Combine(
                    destinationDirsSection.DefaultDestDir.Directory.FullName,
                    fileName);

                // Returns the size of a file already at that path. If the file is absent, control
                // falls through to return 0.
                if (File.Exists(destinationFilePath))
                {
                    return destinationFilePath.GetSizeOfFile();
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            return 0;
        }

        /// <summary>
        /// Gets the destinations directory where <see cref="CopyFilesSection"/> will be copied from source to there.
        /// If section does not exist entry will not be found.
        /// </summary>
        /// <param name="copyFileSectionName">The name of the <see cref="CopyFilesSection"/>.</param>
        /// <returns>Absolute path to the destination directory.</returns>
        private string? GetCopyFilesDestination(string copyFileSectionName)
        {
            try
            {
                if (copyFileSectionName is null)
                {
                    throw new ArgumentNullException(nameof(copyFileSectionName));
                }

                var dirsSection = _infFile?.DestinationDirsSection;

                // Matches file-list names with an ordinal case-insensitive comparison. The first
                // matching entry wins when names repeat, and entries with a null FileListName
                // never match.
                var destEntry = dirsSection?.DestinationDirsEntries?.FirstOrDefault(ent => ent.FileListName?.Equals(copyFileSectionName, StringComparison.OrdinalIgnoreCase) ?? false);

                // Null when the INF, the section, the matching entry or its directory is missing.
                // The caller then falls back to an empty directory.
                return destEntry?.Directory?.FullName;
            }
            catch(Exception ex)
            {
                Logger.Exception(ex);
            }

            return null;
        }
    }
}
