/*
 * Models a models section and its lines, splitting the section name's target-OS decoration into an
 * architecture and version numbers. Each line becomes an entry whose first ID is the hardware ID
 * and whose remaining IDs are compatible IDs. All entries share one identifier factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.Factory;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models
{
    /// <summary>
    /// A models section, e.g. [Models.NTamd64.10.0...16299]: its target-OS decoration is
    /// NT[architecture][.major[.minor[.product type[.suite mask[.build]]]]], following the models name
    /// that the [Manufacturer] entry gives.
    /// </summary>
    public class ModelsSection
    {
        public ModelsSection(SectionBase section, string modelsSectionName)
        {
            SectionName = section?.SectionName ?? throw new ArgumentNullException(nameof(section));
            ModelsEntries = section.Directives.Select(d => new ModelsEntry(d)).ToList();

            // The decoration is whatever follows the models name and its dot. For example,
            // "Intel.NTamd64.10.0...16299" with models name "Intel" gives "NTamd64.10.0...16299",
            // and the plain "Intel" gives an empty string.
            string decoration = SectionName.Length > modelsSectionName.Length ? SectionName[(modelsSectionName.Length + 1)..] : string.Empty;
            // A decoration that does not start with NT leaves every decoration property null.
            if (!decoration.StartsWith("NT", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            TargetOsDecoration = decoration;
            // Splitting "amd64.10.0...16299" gives amd64, 10, 0, "", "" and 16299. The build
            // number is therefore field 5, and empty fields parse to null.
            var parts = decoration[2..].Split('.');
            // A decoration of just "NT" gives an empty first field and so no architecture.
            Architecture = string.IsNullOrEmpty(parts[0]) ? null : parts[0];
            MajorVersion = ParsePart(parts, 1);
            MinorVersion = ParsePart(parts, 2);
            BuildNumber = ParsePart(parts, 5);
        }

        public string SectionName { get; }

        /// <summary>
        /// Null for a plain models section that fits every system.
        /// </summary>
        public string TargetOsDecoration { get; }

        public string Architecture { get; }

        public int? MajorVersion { get; }

        public int? MinorVersion { get; }

        public int? BuildNumber { get; }

        public ICollection<ModelsEntry> ModelsEntries { get; }

        private static int? ParsePart(string[] parts, int index)
        {
            return index < parts.Length && int.TryParse(parts[index], out int value) ? value : null;
        }
    }

    /// <summary>
    /// %DeviceDesc% = InstallSection, HardwareId[, CompatibleId...].
    /// </summary>
    public class ModelsEntry
    {
        private static readonly IIdentifierFactory IdentifierFactory = new IdentifierFactory();

        public ModelsEntry(DirectiveBase directive)
        {
            DeviceDescription = directive.Key;
            InstallSectionName = directive.Values.FirstOrDefault();
            // Blank fields are dropped before the hardware ID is picked, so "%D% = Inst, , ID1"
            // makes ID1 the hardware ID.
            var ids = directive.Values.Skip(1).Where(id => !string.IsNullOrEmpty(id)).Select(IdentifierFactory.CreateIdentifier).ToList();
            HardwareId = ids.FirstOrDefault();
            CompatibleIds = ids.Skip(1).ToList();
        }

        public string DeviceDescription { get; }

        public string InstallSectionName { get; }

        public IIdentifier HardwareId { get; }

        public IList<IIdentifier> CompatibleIds { get; }
    }
}
