/*
 * Builds an IDdInstallSection from a section name.
 */
namespace Installer.Core.Models.InfFileApiModels.Sections.DDInstall.Factory
{
    public interface IDdInstallFactory
    {
        IDdInstallSection CreateDDInstallSection(string sectionName);
    }
}
