namespace Installer.Core.Services.LoggingServices
{
    /// <summary>
    /// Named only by interfaces that no job calls; it holds nothing yet.
    /// </summary>
    public class LoggerMessage
    {
    }
}
