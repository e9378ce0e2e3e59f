/*
 * Models the [Manufacturer] section. Each line names a models section and optional target-OS
 * decorations. Building an entry reads each of those models sections that the INF file actually
 * contains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.Manufacturer
{
    /// <summary>
    /// The [Manufacturer] section: one entry for each manufacturer line.
    /// </summary>
    public class ManufacturerSection
    {
        public ManufacturerSection(SectionBase section, InfFileInfoSet infInfoSet)
        {
            if (section == null) throw new ArgumentNullException(nameof(section));

            ManufacturerEntries = section.Directives.Select(d => new ManufacturerEntry(d, infInfoSet)).ToList();
        }

        public ICollection<ManufacturerEntry> ManufacturerEntries { get; }
    }

    /// <summary>
    /// %Mfg% = Models[,NTamd64.10.0...16299,...]: reads the plain models section and each decorated
    /// one that exists.
    /// </summary>
    public class ManufacturerEntry
    {
        public ManufacturerEntry(DirectiveBase directive, InfFileInfoSet infInfoSet)
        {
            ManufacturerName = directive.Key;
            ModelsSectionName = directive.Values.FirstOrDefault();

            // The plain name comes first, then one decorated name per non-blank field. For
            // example, "Intel, NTamd64" gives "Intel" and "Intel.NTamd64".
            var names = new[] { ModelsSectionName }
                .Concat(directive.Values.Skip(1).Where(d => !string.IsNullOrEmpty(d)).Select(d => ModelsSectionName + "." + d));

            // Only an answer of true reads a section, so a missing section or a null answer is
            // skipped. The plain models name is passed on so that each section can split off its
            // decoration.
            ModelsSections = names
                .Where(name => InfFileSectionReader.IsSectionExist(infInfoSet.InfHandle, name) == true)
                .Select(name => new ModelsSection(InfFileSectionReader.GetInfSectionData(infInfoSet, name), ModelsSectionName))
                .ToList();
        }

        public string ManufacturerName { get; }

        public string ModelsSectionName { get; }

        public ICollection<ModelsSection> ModelsSections { get; }
    }
}
