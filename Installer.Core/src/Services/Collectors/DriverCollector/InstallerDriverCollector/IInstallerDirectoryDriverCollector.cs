/*
 * Asynchronously gathers the IInfFile objects found in the installer's directory.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector
{
    public interface IInstallerDirectoryDriverCollector
    {
        Task<ICollection<IInfFile>> GetInstallerDirectoryInfFilesAsync();
    }
}
