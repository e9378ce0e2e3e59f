/*
 * Applies an access rule to a single file named by the caller.
 */
namespace Installer.Core.Services.Security.FileSystemAccessSecurityServices
{
    public interface IFileAccessSecurityService
    {
        void SetSafeRuleForFile(string fileName);
    }
}
