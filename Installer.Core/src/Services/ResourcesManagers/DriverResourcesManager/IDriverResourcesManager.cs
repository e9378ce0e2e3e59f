/*
 * Exposes the directories that hold unzipped driver files, wrapped in AsyncLazy.
 */
using System.Collections.Generic;
using Installer.Core.Models;

namespace Installer.Core.Services.ResourcesManagers.DriverResourcesManager
{
    public interface IDriverResourcesManager
    {
        AsyncLazy<ICollection<string>> DirectoriesWithUnzippedDriverFiles { get; }
    }
}
