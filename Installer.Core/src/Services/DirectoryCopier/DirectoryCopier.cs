/*
 * Copies a directory tree recursively into a target directory, creating subdirectories and copying
 * files level by level, and reports success as a bool rather than throwing.
 */
using System;
using System.IO;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.DirectoryCopier
{
    public class DirectoryCopier : IDirectoryCopier
    {
        public bool Copy(DirectoryInfo source, DirectoryInfo target, bool canBeOverwrite)
        {
            try
            {
                if (source == null)
                    throw new ArgumentNullException(nameof(source));

                if (target == null)
                    throw new ArgumentNullException(nameof(target));

                // Subdirectories come before files; a failing branch returns false at once,
                // leaving earlier copies in place.
                foreach (DirectoryInfo subDirectory in source.GetDirectories())
                {
                    DirectoryInfo subTarget = target.CreateSubdirectory(subDirectory.Name);

                    if (!Copy(subDirectory, subTarget, canBeOverwrite))
                        return false;
                }

                foreach (FileInfo file in source.GetFiles())
                    file.CopyTo(Path.Combine(target.FullName, file.Name), canBeOverwrite);

                return true;
            }
            catch (Exception exception)
            {
                // Null arguments and copy errors, such as an existing file while canBeOverwrite is
                // false, end up here.
                Logger.Exception(exception, "Something went wrong while coping directory.");
            }

            return false;
        }
    }
}
