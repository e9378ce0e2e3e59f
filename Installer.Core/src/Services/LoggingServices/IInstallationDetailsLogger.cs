/*
 * Logs a message with format parameters and registers ILoggerObserver listeners.
 */
namespace Installer.Core.Services.LoggingServices
{
    public interface IInstallationDetailsLogger
    {
        void Log(string message, params object[] messageParameters);

        void RegisterObserver(ILoggerObserver observer);
    }
}
