/*
 * Secures log file paths, or removes redirection from paths. Either call can also delete old log
 * files.
 */
using System.Collections.Generic;

namespace Installer.Core.Services.Security.LoggerSecurityService
{
    public interface ILoggerSecurityService
    {
        void SecureFiles(IEnumerable<string> loggerFilePathsToSecure, bool deleteOldLogFiles);
        void RemoveRedirecting(IEnumerable<string> paths, bool deleteOldLogFiles);
    }
}
