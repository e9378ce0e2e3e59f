/*
 * Counts the bytes a driver install needs for one device from its INF files.
 * GetRequiredDiskSpaceForMainFile stores the main INF in _infFile, and GetAdditionalComponents
 * reads that stored file to look beside it. So the main-file method must run first on the same
 * instance, or the second method searches next to whichever INF was stored last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Sections.DDInstall;
using Installer.Core.Models.InfFileApiModels.Sections.DDInstall.Factory;
using Installer.Core.Models.InfFileApiModels.Sections.DirectivesSections.Files.CopyFiles;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers
{
    public partial class DriverInstallSizeCounter
    {
        /// <summary>
        /// Sums the CopyFiles directives of the DDInstall section that the device's models entry
        /// names: file-list sections and single @file names.
        /// </summary>
        private long GetRequiredDiskSpaceForMainFile(IInfFile infFile, IDevice device)
        {
            // Stored before anything can throw, so GetAdditionalComponents still has this INF
            // after a failed count.
            _infFile = infFile;

            var modelsEntry = _compatibilityValidationManager.MatchingModelsEntryForDevice(device, infFile)
                ?? throw new InvalidOperationException($"Cannot find models entry for device = \"{device.DisplayName ?? "NULL"}\" in INF file = \"{infFile.InfFilePath ?? "NULL"}\".");

            // The factory result is matched by type pattern, so a null and any other section type
            // both end in the exception below.
            if (new DDInstallFactory(infFile.InfFileInfoSet).CreateDDInstallSection(modelsEntry.InstallSectionName) is not DDInstallSection ddInstallSection)
            {
                throw new InvalidOperationException($"Cannot find main DDInstall section \"{modelsEntry.InstallSectionName}\".");
            }

            // The values of all CopyFiles directives in the section are flattened into one list,
            // dropping null and empty ones.
            var copyFilesValues = ddInstallSection.CopyFilesDirectives.SelectMany(d => d.Values).Where(v => !string.IsNullOrEmpty(v)).ToList();
            var copyFilesSections = copyFilesValues.Where(v => !v.StartsWith('@')).Select(v => new CopyFilesSection(v, infFile.InfFileInfoSet)).ToList();

            // Example: values "Drv.CopyFiles" and "@drv.sys" give the total of the Drv.CopyFiles
            // section plus the size found for "drv.sys", whose '@' is cut off by v[1..].
            return CheckFilesSizeForCopyFilesSections(copyFilesSections)
                   + copyFilesValues.Where(v => v.StartsWith('@')).Sum(v => CheckFileSizeForFileName(v[1..]));
        }

        /// <summary>
        /// The extension INF files beside the main INF file that support the same device.
        /// </summary>
        private ICollection<IInfFile> GetAdditionalComponents(IDevice device)
        {
            // The full path lets the main file be left out by plain string comparison with each
            // located path.
            string infPath = Path.GetFullPath(_infFile.InfFilePath);
            var otherInfPaths = new FileLocator().GetFiles(Path.GetDirectoryName(infPath), "*" + Core.Constants.InfFileExtension, 0)
                .Where(path => path != infPath);

            // The async read is waited on synchronously; only ExtensionInfFile instances that
            // support the device are kept, typed as IInfFile for the return.
            return new InfFileFactory().CreateInfFilesFromPathsAsync(otherInfPaths).GetAwaiter().GetResult()
                .OfType<ExtensionInfFile>()
                .Where(inf => _compatibilityValidationManager.IsSupportedByInf(device, inf))
                .ToList<IInfFile>();
        }
    }
}
