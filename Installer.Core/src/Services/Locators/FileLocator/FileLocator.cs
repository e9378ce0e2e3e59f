using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Installer.Core.Services.Locators.FileLocator
{
    public class FileLocator : IFileLocator
    {
        private static readonly EnumerationOptions MatchWithoutCase = new() { MatchCasing = MatchCasing.CaseInsensitive };

        /// <summary>
        /// Full paths of the matching files in rootDirectory and in the folders up to depth levels
        /// below it; names match without case, as on Windows.
        /// </summary>
        public ICollection<string> GetFiles(string rootDirectory, string filesSearchPattern, int depth)
        {
            var files = new List<string>();
            CollectFiles(new DirectoryInfo(rootDirectory), filesSearchPattern, depth, files);
            return files;
        }

        private static void CollectFiles(DirectoryInfo directory, string filesSearchPattern, int depth, List<string> files)
        {
            files.AddRange(directory.GetFiles(filesSearchPattern, MatchWithoutCase).Select(f => f.FullName));

            if (depth <= 0)
            {
                return;
            }

            foreach (var subDirectory in directory.GetDirectories())
            {
                CollectFiles(subDirectory, filesSearchPattern, depth - 1, files);
            }
        }
    }
}
