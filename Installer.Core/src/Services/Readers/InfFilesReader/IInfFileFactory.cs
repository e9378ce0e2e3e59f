/*
 * Builds parsed INF file objects asynchronously. Input can be one file path, an InfFileInfoSet the
 * caller has already gathered, or many paths at once, which return one collection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;

namespace Installer.Core.Services.Readers.InfFilesReader
{
    public interface IInfFileFactory
    {
        Task<IInfFile> CreateInfFileAsync(string infFilePath);

        Task<IInfFile> CreateInfFileAsync(InfFileInfoSet infFileInfo);

        Task<ICollection<IInfFile>> CreateInfFilesFromPathsAsync(IEnumerable<string> infFilePaths);
    }
}
