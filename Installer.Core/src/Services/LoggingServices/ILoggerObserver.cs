/*
 * Called with a new LoggerMessage to react to.
 */
namespace Installer.Core.Services.LoggingServices
{
    public interface ILoggerObserver
    {
        void ReactOnNewLogMessage(LoggerMessage message);
    }
}
