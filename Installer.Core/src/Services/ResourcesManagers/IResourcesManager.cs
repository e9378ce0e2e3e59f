/*
 * Reports the number of resources asynchronously and prepares them, returning the resulting files
 * and directories as FileSystemInfo entries.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Installer.Core.Services.ResourcesManagers
{
    public interface IResourcesManager
    {
        Task<int> GetResourcesAmountAsync();
        Task<ICollection<FileSystemInfo>> PrepareResourcesAsync();
    }
}
