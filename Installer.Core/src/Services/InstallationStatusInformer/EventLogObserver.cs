/*
 * Writes each installation status text as an Information entry in the Application event log under
 * the source name Installer.
 */
using System;
using System.Diagnostics;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.InstallationStatusInformer
{
    public class EventLogObserver : IInstallationStatusObserver
    {
        private const string SourceAppNameInEventLog = "Installer";

        public void ReactOnInstallationStatus(string status, params string[] messageParameters)
        {
            try
            {
                // A new log is opened and disposed per call; messageParameters are not used, and
                // any failure is only passed to Logger.Exception.
                using var eventLog = new EventLog("Application") { Source = SourceAppNameInEventLog };

                eventLog.WriteEntry(status, EventLogEntryType.Information);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while reacting on installation status in EventLog");
            }
        }
    }
}
