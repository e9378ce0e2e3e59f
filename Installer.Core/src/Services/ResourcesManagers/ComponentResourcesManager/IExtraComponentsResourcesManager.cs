/*
 * Provides the embedded extra components asynchronously, as a collection of strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.ResourcesManagers.ComponentResourcesManager
{
    public interface IExtraComponentsResourcesManager
    {
        Task<ICollection<string>> GetEmbeddedComponentsAsync();
    }
}
