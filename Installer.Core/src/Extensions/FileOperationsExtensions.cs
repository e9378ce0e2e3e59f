using System;
using System.IO;

namespace Installer.Core.Extensions
{
    public static class FileOperationsExtensions
    {
        public enum CopyOption
        {
            OverwriteIfExists,
            /// <summary>
            /// Copies only when the destination is missing or older than the source.
            /// </summary>
            OverwriteIfNewer
        }

        /// <summary>
        /// Copies the file, creating the destination folder, and returns the destination.
        /// </summary>
        public static FileInfo CopyTo(this FileInfo source, FileInfo destination, CopyOption copyOption)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (destination == null) throw new ArgumentNullException(nameof(destination));

            destination.Refresh();
            if (copyOption == CopyOption.OverwriteIfNewer && destination.Exists && destination.LastWriteTimeUtc >= source.LastWriteTimeUtc)
            {
                return destination;
            }

            destination.Directory?.Create();
            return source.CopyTo(destination.FullName, true);
        }
    }
}
