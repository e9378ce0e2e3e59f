/*
 * Finds the extras directory and the path of a component file.
 */
using System.IO;

namespace Installer.Core.Services.Locators.ExtrasLocator
{
    public interface IExtrasLocator
    {
        DirectoryInfo LocateExtrasDirectory();

        string GetComponentPath(string fileName);
    }
}
