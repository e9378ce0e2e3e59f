/*
 * Models the registry additions of an install section in three layers. Each AddReg directive names
 * sections, each named section is read through the section reader, and each line in it becomes an
 * entry with its fields split out. ReadDirectives is the entry point, and calling it reads every
 * named section at once.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.DirectivesSections.Registry.AddRegistry
{
    /// <summary>
    /// AddReg = section[, section...]: the add-registry sections one AddReg directive names.
    /// </summary>
    public class AddRegistryDirective
    {
        public AddRegistryDirective(DirectiveBase directive, InfFileInfoSet infInfoSet)
        {
            // Blank names, as in "AddReg = a,,b", are skipped, and a name listed twice is read and
            // kept twice.
            AddRegistrySections = directive.Values
                .Where(name => !string.IsNullOrEmpty(name))
                .Select(name => new AddRegistrySection(InfFileSectionReader.GetInfSectionData(infInfoSet, name)))
                .ToList();
        }

        public ICollection<AddRegistrySection> AddRegistrySections { get; }

        /// <summary>
        /// The AddReg directives of a DDInstall section.
        /// </summary>
        public static ICollection<AddRegistryDirective> ReadDirectives(SectionBase section, InfFileInfoSet infInfoSet)
        {
            // Keys match without case, and each AddReg line gives its own directive, so two lines
            // give two objects.
            return section.Directives
                .Where(d => string.Equals(d.Key, "AddReg", System.StringComparison.OrdinalIgnoreCase))
                .Select(d => new AddRegistryDirective(d, infInfoSet))
                .ToList();
        }
    }

    public class AddRegistrySection
    {
        public AddRegistrySection(SectionBase section)
        {
            SectionName = section.SectionName;
            AddRegistryEntries = section.Directives.Select(d => new AddRegistryEntry(d)).ToList();
        }

        public string SectionName { get; }

        public ICollection<AddRegistryEntry> AddRegistryEntries { get; }
    }

    /// <summary>
    /// reg-root, [subkey], [value-entry-name], [flags], [value].
    /// </summary>
    public class AddRegistryEntry
    {
        public AddRegistryEntry(DirectiveBase directive)
        {
            RegRoot = directive.Values.ElementAtOrDefault(0);
            Subkey = directive.Values.ElementAtOrDefault(1);
            ValueName = directive.Values.ElementAtOrDefault(2);
            Flags = directive.Values.ElementAtOrDefault(3);
            // A value that contains commas was split into separate fields, so the fields from
            // index 4 on are joined back with commas. For example, HKR,,Name,0x10000,a,b gives
            // Value "a,b", and four or fewer fields give null.
            Value = directive.Values.Count > 4 ? string.Join(",", directive.Values.Skip(4)) : null;
        }

        public string RegRoot { get; }

        public string Subkey { get; }

        public string ValueName { get; }

        public string Flags { get; }

        public string Value { get; }
    }
}
