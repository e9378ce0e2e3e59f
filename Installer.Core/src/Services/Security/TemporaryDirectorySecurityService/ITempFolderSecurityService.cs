/*
 * Starts and stops the securing of the temporary folder.
 */
namespace Installer.Core.Services.Security.TemporaryDirectorySecurityService
{
    public interface ITempFolderSecurityService
    {
        void StartFolderSecuring();
        void StopFolderSecuring();
    }
}
