/*
 * Applies access rules to a directory named by the caller.
 */
namespace Installer.Core.Services.Security.FileSystemAccessSecurityServices
{
    public interface IDirectoryAccessSecurityService
    {
        void SetSafeRulesForDirectory(string directoryName);
    }
}
