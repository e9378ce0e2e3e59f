/*
 * Copies one directory to another, with an overwrite flag and a bool result.
 */
using System.IO;

namespace Installer.Core.Services.DirectoryCopier
{
    public interface IDirectoryCopier
    {
        bool Copy(DirectoryInfo source, DirectoryInfo target, bool canBeOverwrite);
    }
}
