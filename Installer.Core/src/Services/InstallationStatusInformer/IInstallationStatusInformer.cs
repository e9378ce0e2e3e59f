/*
 * Registers and unregisters IInstallationStatusObserver objects and notifies them of an
 * InstallationStatus with optional message parameters.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.InstallationStatusInformer
{
    public interface IInstallationStatusInformer
    {
        void RegisterObserver(IInstallationStatusObserver observer);

        void UnregisterObserver(IInstallationStatusObserver observer);

        void NotifyObservers(InstallationStatus status, params string[] messageParameters);
    }
}
