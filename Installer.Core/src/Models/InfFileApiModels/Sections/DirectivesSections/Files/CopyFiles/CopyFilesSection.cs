/*
 * Models a CopyFiles file-list section: reading it by name gives one entry per line, each naming
 * the file to write and the file to copy it from.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.DirectivesSections.Files.CopyFiles
{
    /// <summary>
    /// A file-list section that a CopyFiles directive names.
    /// </summary>
    public class CopyFilesSection
    {
        public CopyFilesSection(string copyFilesSectionName, InfFileInfoSet infInfoSet)
        {
            CopyFilesSectionName = copyFilesSectionName;
            CopyFilesListEntries = InfFileSectionReader.GetInfSectionData(infInfoSet, copyFilesSectionName)
                .Directives.Select(d => new CopyFilesListEntry(d)).ToList();
        }

        public string CopyFilesSectionName { get; }

        public ICollection<CopyFilesListEntry> CopyFilesListEntries { get; }
    }

    /// <summary>
    /// destination-file-name[,source-file-name][,temporary-file-name][,flag].
    /// </summary>
    public class CopyFilesListEntry
    {
        public CopyFilesListEntry(DirectiveBase directive)
        {
            // Only the first field is kept as the destination; fields after the source field are
            // dropped.
            DestinationFileName = directive.Values.FirstOrDefault();
            string source = directive.Values.ElementAtOrDefault(1);
            // An empty or missing second field means the source has the same name, so "a.sys,,"
            // gives a.sys for both. An empty line leaves both null.
            SourceFileName = string.IsNullOrEmpty(source) ? DestinationFileName : source;
        }

        public string DestinationFileName { get; }

        public string SourceFileName { get; }
    }
}
