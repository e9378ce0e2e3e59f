using System;
using System.IO;

namespace Installer.Core.Helpers
{
    public static class PathsManagementHelpers
    {
        public static bool IsCorrectExtenstion(string path, string extension)
        {
            return string.Equals(Path.GetExtension(path), extension, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The length in bytes of the file at this path.
        /// </summary>
        public static long GetSizeOfFile(this string filePath)
        {
            return new FileInfo(filePath).Length;
        }
    }
}
