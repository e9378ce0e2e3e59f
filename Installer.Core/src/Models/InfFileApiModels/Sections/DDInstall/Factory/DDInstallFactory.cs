/*
 * Chooses which install-section model to build from a section name, and passes the same INF info
 * set to every section it creates.
 */
using System;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.DDInstall.Factory
{
    public class DDInstallFactory : IDdInstallFactory
    {
        private readonly InfFileInfoSet _infInfoSet;

        public DDInstallFactory(InfFileInfoSet infInfoSet)
        {
            _infInfoSet = infInfoSet ?? throw new ArgumentNullException(nameof(infInfoSet));
        }

        /// <summary>
        /// A name ending with ".HW" gives the hardware section, any other name the main one.
        /// </summary>
        public IDdInstallSection CreateDDInstallSection(string sectionName)
        {
            if (sectionName == null) throw new ArgumentNullException(nameof(sectionName));

            // The suffix is built from the enum name, giving ".HW". For example, "Foo_Install.hw"
            // yields a DDInstallHwSection and "Foo_Install" a DDInstallSection.
            return sectionName.EndsWith("." + DDInstallSectionType.HW, StringComparison.OrdinalIgnoreCase)
                ? new DDInstallHwSection(sectionName, _infInfoSet)
                : new DDInstallSection(sectionName, _infInfoSet);
        }
    }
}
