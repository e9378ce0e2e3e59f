/*
 * Decides whether a path may be used by walking from it up to the root and rejecting any link on
 * the way; errors and missing paths both count as not safe.
 */
using System;
using System.IO;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Security.PathSecureLocationChecker
{
    public class PathSecureLocationChecker : IPathSecureLocationChecker
    {
        /// <summary>
        /// Safe when the path exists and neither it nor any folder above it is a link, so no file
        /// is read from where a link redirects.
        /// </summary>
        public bool IsSafeLocation(string path)
        {
            try
            {
                // A path that is not an existing file is tried as a folder, so a missing path of
                // either kind fails the Exists check below.
                FileSystemInfo location = File.Exists(path) ? new FileInfo(path) : new DirectoryInfo(path);
                if (!location.Exists)
                {
                    return false;
                }

                for (var current = location; current != null; current = GetParent(current))
                {
                    if (current.Attributes.HasFlag(FileAttributes.ReparsePoint))
                    {
                        Logger.Warning($"The path leads through a link. Path = \"{path}\", Link = \"{current.FullName}\".");
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while checking if location is safe. Path = \"{path ?? "NULL"}\".");
            }

            return false;
        }

        private static DirectoryInfo GetParent(FileSystemInfo location)
        {
            // A file's parent is its folder; a folder's parent is null at the drive root, which
            // ends the walk.
            return location is FileInfo file ? file.Directory : ((DirectoryInfo)location).Parent;
        }
    }
}
