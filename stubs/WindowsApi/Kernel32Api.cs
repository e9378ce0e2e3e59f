// Stand-in for the kernel32 free disk space call.
using System.IO;

namespace Installer.Core.WindowsApi.Kernel32Api
{
    public static class Kernel32Api
    {
        /// <summary>
        /// Free bytes of the drive that holds the path; an empty path means the current folder's
        /// drive.
        /// </summary>
        public static ulong GetDiskFreeSpace(string path)
        {
            return (ulong)new DriveInfo(string.IsNullOrEmpty(path) ? Directory.GetCurrentDirectory() : path).AvailableFreeSpace;
        }
    }
}
