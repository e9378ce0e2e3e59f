/*
 * Lists files under a root directory by search pattern, down to a given depth.
 */
using System.Collections.Generic;

namespace Installer.Core.Services.Locators.FileLocator
{
    public interface IFileLocator
    {
        ICollection<string> GetFiles(string rootDirectory, string filesSearchPattern, int depth);
    }
}
