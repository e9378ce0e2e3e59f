/*
 * Keeps a list of status observers and broadcasts installation status changes to them.
 * NotifyObservers first turns the status into a localized message through ReactOnStatusChange,
 * then passes that message, along with the raw parameters, to every registered observer in
 * registration order. Statuses without a mapped message are logged as errors and reach no
 * observer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.InstallationStatusInformer
{
    public class InstallationStatusInformer : IInstallationStatusInformer
    {
        private readonly IList<IInstallationStatusObserver> _observers = new List<IInstallationStatusObserver>();

        /// <summary>
        /// Duplicates are not checked, so an observer registered twice is notified twice.
        /// </summary>
        public void RegisterObserver(IInstallationStatusObserver observer)
        {
            _observers.Add(observer);
        }

        /// <summary>
        /// Removes only one occurrence of the observer; unknown observers are ignored.
        /// </summary>
        public void UnregisterObserver(IInstallationStatusObserver observer)
        {
            if (_observers.Contains(observer))
                _observers.Remove(observer);
        }

        public void NotifyObservers(InstallationStatus status, params string[] messageParameters)
        {
            string? localizedMessage = ReactOnStatusChange(status, messageParameters);

            if (localizedMessage == null)
                return;

            // Registering or unregistering an observer during this loop makes the list enumerator
            // throw.
            foreach (IInstallationStatusObserver observer in _observers)
                observer.ReactOnInstallationStatus(localizedMessage, messageParameters);
        }

        private static string? ReactOnStatusChange(InstallationStatus status, params string[] messageParameters)
        {
            string? formatText = status switch
            {
                InstallationStatus.PreparingDriverResources => Lang.InstallationStatus_PreparingDriverResourcesMessage,
                InstallationStatus.InitializingInstallation => Lang.InstallationStatus_InitializingInstallationMessage,
                InstallationStatus.RevertingDriverOperations => Lang.InstallationStatus_RevertingInstallationMessage,
                InstallationStatus.InstallingExtras => Lang.InstallationStatus_InstallingExtrasMessage,
                InstallationStatus.FinalizingOperations => Lang.InstallationStatus_FinalizingDriverMessage,
                InstallationStatus.UninstallingGraphicsDriver => Lang.InstallationStatus_UninstallingGraphicsDriver,
                InstallationStatus.UninstallingAudioDriver => Lang.InstallationStatus_UninstallingAudioDriver,
                InstallationStatus.InstallingNewGraphicsDriver => Lang.InstallationStatus_InstallingNewGraphicsDriver,
                InstallationStatus.InstallingNewAudioDriver => Lang.InstallationStatus_InstallingNewAudioDriver,
                InstallationStatus.CollectingInfoAboutDrivers => Lang.InstallationStatus_CollectingInfoAboutDrivers,
                _ => null,
            };

            if (formatText == null)
            {
                Logger.Error($"Status {status} is not supported by {nameof(InstallationStatusInformer)}.");
                return null;
            }

            // Placeholders are filled with invariant culture; for example a format text of "{0} of
            // {1}" with parameters "2" and "5" gives "2 of 5". A placeholder index beyond the
            // supplied parameters throws FormatException, which is not caught here.
            return string.Format(CultureInfo.InvariantCulture, formatText, messageParameters);
        }
    }
}
