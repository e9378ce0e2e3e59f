using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.DestinationDirs
{
    /// <summary>
    /// The [DestinationDirs] section: where each file list, and any other file, is copied to.
    /// </summary>
    public class DestinationDirsSection
    {
        private const string DefaultDestDirKey = "DefaultDestDir";

        public DestinationDirsSection(SectionBase section, InfFileInfoSet infInfoSet)
        {
            if (section == null) throw new ArgumentNullException(nameof(section));

            var entries = section.Directives.Select(d => new DestinationDirsEntry(d, infInfoSet)).ToList();
            DefaultDestDir = entries.FirstOrDefault(e => string.Equals(e.FileListName, DefaultDestDirKey, StringComparison.OrdinalIgnoreCase));
            DestinationDirsEntries = entries.Where(e => e != DefaultDestDir).ToList();
        }

        public DestinationDirsEntry DefaultDestDir { get; }

        public ICollection<DestinationDirsEntry> DestinationDirsEntries { get; }
    }

    /// <summary>
    /// FileListName = dirid[,subdir]: 10 the Windows folder, 11 the system folder, 12 its drivers
    /// folder, 13 the INF file's own folder, -1 an absolute path. An id this machine cannot map
    /// leaves Directory null.
    /// </summary>
    public class DestinationDirsEntry
    {
        public DestinationDirsEntry(DirectiveBase directive, InfFileInfoSet infInfoSet)
        {
            FileListName = directive.Key;
            string subDirectory = directive.Values.ElementAtOrDefault(1) ?? string.Empty;
            string root = directive.Values.FirstOrDefault()?.Trim() switch
            {
                "10" => Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                "11" => Environment.SystemDirectory,
                "12" => string.IsNullOrEmpty(Environment.SystemDirectory) ? null : Path.Combine(Environment.SystemDirectory, "drivers"),
                "13" => Path.GetDirectoryName(Path.GetFullPath(infInfoSet.InfFilePath)),
                "-1" => subDirectory,
                _ => null
            };

            if (!string.IsNullOrEmpty(root))
            {
                Directory = new DirectoryInfo(Path.Combine(root, subDirectory));
            }
        }

        public string FileListName { get; }

        public DirectoryInfo Directory { get; }
    }
}
