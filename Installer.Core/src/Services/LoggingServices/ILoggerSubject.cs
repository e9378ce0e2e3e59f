/*
 * Registers and unregisters ILoggerObserver objects and passes a LoggerMessage to them.
 */
namespace Installer.Core.Services.LoggingServices
{
    public interface ILoggerSubject
    {
        void RegisterObserver(ILoggerObserver observer);

        void UnregisterObserver(ILoggerObserver observer);

        void NotifyObservers(LoggerMessage message);
    }
}
