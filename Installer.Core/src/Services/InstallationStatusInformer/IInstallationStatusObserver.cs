/*
 * Receives a status as a string plus message parameters.
 */
namespace Installer.Core.Services.InstallationStatusInformer
{
    public interface IInstallationStatusObserver
    {
        void ReactOnInstallationStatus(string status, params string[] messageParameters);
    }
}
