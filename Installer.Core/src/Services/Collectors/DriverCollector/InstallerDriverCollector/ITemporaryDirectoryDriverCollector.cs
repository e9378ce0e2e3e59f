/*
 * Asynchronously gathers IInfFile objects from a temporary directory.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector
{
    public interface ITemporaryDirectoryDriverCollector
    {
        Task<ICollection<IInfFile>> GetTemporaryDirectoryInfFilesAsync();
    }
}
