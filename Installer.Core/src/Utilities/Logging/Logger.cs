/*
 * A static front over one NLog logger named "Installer"; each method maps to an NLog level, and
 * exceptions are flattened into a single error entry.
 */
using System;
using NLog;

namespace Installer.Core.Utilities.Logging
{
    /// <summary>
    /// The installer's log, written through NLog to whatever targets its configuration names.
    /// </summary>
    public static class Logger
    {
        private static readonly NLog.Logger Log = LogManager.GetLogger("Installer");

        public static void Message(string message)
        {
            Log.Info(message);
        }

        public static void Warning(string message)
        {
            Log.Warn(message);
        }

        public static void Error(string message)
        {
            Log.Error(message);
        }

        public static void Exception(Exception exception)
        {
            Exception(exception, string.Empty);
        }

        public static void Exception(Exception exception, string message)
        {
            // The leading space is trimmed when the message is empty; a null exception still logs,
            // with empty type, text and trace parts.
            Log.Error($"{message} {exception?.GetType().FullName}: {exception?.Message}{Environment.NewLine}{exception?.StackTrace}".TrimStart());
        }
    }
}
