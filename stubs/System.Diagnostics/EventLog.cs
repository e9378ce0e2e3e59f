// Stand-in for the Windows event log: each entry is appended as a "time type source message" line
// to <temp>/EventLog/<log>.log.
using System.Globalization;
using System.IO;

namespace System.Diagnostics
{
    public enum EventLogEntryType
    {
        Error = 1,
        Warning = 2,
        Information = 4
    }

    public class EventLog : IDisposable
    {
        public EventLog(string logName)
        {
            Log = logName;
        }

        public string Log { get; }

        public string Source { get; set; }

        private static string GetLogFilePath(string logName)
        {
            return Path.Combine(Path.GetTempPath(), "EventLog", logName + ".log");
        }

        /// <summary>
        /// Writes even when Source is unset, unlike .NET's EventLog, which throws ArgumentException
        /// when no source is set.
        /// </summary>
        public void WriteEntry(string message, EventLogEntryType type)
        {
            string logFilePath = GetLogFilePath(Log);
            Directory.CreateDirectory(Path.GetDirectoryName(logFilePath));
            File.AppendAllText(logFilePath, $"{DateTime.Now.ToString("s", CultureInfo.InvariantCulture)} {type} {Source} {message}{Environment.NewLine}");
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
