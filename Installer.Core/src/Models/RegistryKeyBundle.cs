using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.DirectivesSections.Registry.AddRegistry;

namespace Installer.Core.Models
{
    /// <summary>
    /// One AddReg entry with the kind of DDInstall section it was read from.
    /// </summary>
    public class RegistryKeyBundle
    {
        public RegistryKeyBundle(AddRegistryEntry addRegistryEntry, DDInstallSectionType ddInstallSectionType)
        {
            AddRegistryEntry = addRegistryEntry;
            DDInstallSectionType = ddInstallSectionType;
        }

        public AddRegistryEntry AddRegistryEntry { get; }

        public DDInstallSectionType DDInstallSectionType { get; }
    }
}
