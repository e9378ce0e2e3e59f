/*
 * Builds a LoggerMessage from a message string and its parameters.
 */
namespace Installer.Core.Services.LoggingServices
{
    public interface IInstallationDetailsMessageConverter
    {
        LoggerMessage ConvertToLoggerMessage(string message, params object[] messageParameters);
    }
}
