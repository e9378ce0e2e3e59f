/*
 * Stages of an installation run; these values are what IInstallationStatusInformer.NotifyObservers
 * takes to report progress.
 */
namespace Installer.Core.Models.Enums
{
    public enum InstallationStatus
    {
        UninstallingGraphicsDriver,
        UninstallingAudioDriver,
        InstallingNewGraphicsDriver,
        InstallingNewAudioDriver,
        PreparingDriverResources,
        InitializingInstallation,
        CollectingInfoAboutDrivers,
        RevertingDriverOperations,
        FinalizingOperations,
        InstallingExtras
    }
}
