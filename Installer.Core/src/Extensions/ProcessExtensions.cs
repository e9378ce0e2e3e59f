/*
 * Extension methods on Process: EndedUpSuccessfully reads a finished process's exit code, and
 * Parent finds the creating process through Windows performance counters. Parent first finds the
 * counter instance name whose ID matches this process, then reads that instance's creating process
 * ID.
 */
using System;
using System.Diagnostics;

namespace Installer.Core.Extensions
{
    public static class ProcessExtensions
    {
        public static bool EndedUpSuccessfully(this Process process)
        {
            if (process == null)
            {
                throw new ArgumentNullException(nameof(process));
            }

            if (process.HasExited == false)
            {
                throw new ArgumentException("Process return code check attempt, while the process has not ended up yet", nameof(process));
            }

            return process.ExitCode == 0;
        }

        public static Process Parent(this Process process)
        {
            // A null process yields null instead of throwing.
            return process != null ? FindParentFromIndexedProcessName(FindIndexedProcessName(process.Id)) : null;
        }

        private static string FindIndexedProcessName(int pid)
        {
            var processName = Process.GetProcessById(pid).ProcessName;
            var processesByName = Process.GetProcessesByName(processName);
            var processIndexedName = string.Empty;

            for (var index = 0; index < processesByName.Length; index++)
            {
                // Instances that share a name are counted as name, name#1, name#2, so the third
                // "app" instance is "app#2".
                processIndexedName = index == 0 ? processName : processName + "#" + index;

                using var processIdCounter = new PerformanceCounter("Process", "ID Process", processIndexedName);

                if ((int)processIdCounter.NextValue() == pid)
                {
                    return processIndexedName;
                }
            }

            // With no matching ID this returns the last name tried, or an empty string when no
            // process has the name.
            return processIndexedName;
        }

        private static Process FindParentFromIndexedProcessName(string indexedProcessName)
        {
            using var parentIdCounter = new PerformanceCounter("Process", "Creating Process ID", indexedProcessName);

            return Process.GetProcessById((int)parentIdCounter.NextValue());
        }
    }
}
