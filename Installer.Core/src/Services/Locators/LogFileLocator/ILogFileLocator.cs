/*
 * Log file locations: default directory and path, an additional path, and a sequence of log paths.
 */
using System.Collections.Generic;

namespace Installer.Core.Services.Locators.LogFileLocator
{
    public interface ILogFileLocator
    {
        string DefaultLogFileDirectory { get; }

        string DefaultLogFilePath { get; }
        IEnumerable<string> LogFilePaths { get; }

        string AdditionalLogFilePath { get; }
    }
}
