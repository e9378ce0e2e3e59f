/*
 * Wraps the main and .HW install sections of an INF file as models that are read in full when
 * constructed. Each constructor reads the named section through the section reader once. It then
 * builds that section's AddReg directives from the same data, which in turn reads every registry
 * section they name. The main section also keeps its CopyFiles directives. Both types keep the INF
 * info set they were built from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Models.InfFileApiModels.Sections.DirectivesSections.Registry.AddRegistry;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.DDInstall
{
    /// <summary>
    /// The main DDInstall section that a models entry names.
    /// </summary>
    public class DDInstallSection : IDdInstallSection
    {
        public DDInstallSection(string sectionName, InfFileInfoSet infFileInfo)
        {
            SectionName = sectionName;
            InfFileInfo = infFileInfo;
            // Every directive list below is built from this one read of the section.
            SectionBase = InfFileSectionReader.GetInfSectionData(infFileInfo, sectionName);
            AddRegDirectives = AddRegistryDirective.ReadDirectives(SectionBase, infFileInfo);
            // The key match ignores case. The directive values are still unresolved file-list
            // section names or @file names.
            CopyFilesDirectives = SectionBase.Directives
                .Where(d => string.Equals(d.Key, "CopyFiles", StringComparison.OrdinalIgnoreCase))
                .ToList();
        }

        public string SectionName { get; }

        /// <summary>
        /// This value is fixed per class, and the factory picks the class by the name's suffix.
        /// </summary>
        public DDInstallSectionType DDInstallSectionType => DDInstallSectionType.Main;

        public InfFileInfoSet InfFileInfo { get; }

        public SectionBase SectionBase { get; }

        public ICollection<AddRegistryDirective> AddRegDirectives { get; }

        /// <summary>
        /// Each value names a file-list section, or a single file as @file.
        /// </summary>
        public ICollection<DirectiveBase> CopyFilesDirectives { get; }
    }

    /// <summary>
    /// The DDInstall.HW section of a main DDInstall section.
    /// </summary>
    public class DDInstallHwSection : IDdInstallSection
    {
        public DDInstallHwSection(string sectionName, InfFileInfoSet infFileInfo)
        {
            SectionName = sectionName;
            InfFileInfo = infFileInfo;
            SectionBase = InfFileSectionReader.GetInfSectionData(infFileInfo, sectionName);
            // The hardware section gets AddReg directives only; any CopyFiles lines in it are not
            // collected.
            AddRegDirectives = AddRegistryDirective.ReadDirectives(SectionBase, infFileInfo);
        }

        public string SectionName { get; }

        public DDInstallSectionType DDInstallSectionType => DDInstallSectionType.HW;

        public InfFileInfoSet InfFileInfo { get; }

        public SectionBase SectionBase { get; }

        public ICollection<AddRegistryDirective> AddRegDirectives { get; }
    }
}
