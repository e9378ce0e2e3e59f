/*
 * Tells whether a given path counts as a secure location.
 */
namespace Installer.Core.Services.Security.PathSecureLocationChecker
{
    public interface IPathSecureLocationChecker
    {
        bool IsSafeLocation(string path);
    }
}
