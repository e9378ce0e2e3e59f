/*
 * A DDInstall section of an INF file: its name, its DDInstallSectionType, the file info set and
 * the underlying SectionBase.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.DDInstall
{
    public interface IDdInstallSection
    {
        string SectionName { get; }
        DDInstallSectionType DDInstallSectionType { get; }
        InfFileInfoSet InfFileInfo { get; }
        SectionBase SectionBase { get; }
    }
}
