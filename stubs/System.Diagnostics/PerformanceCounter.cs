// Stand-in for the Windows "Process" performance counters: "ID Process" and "Creating Process ID"
// of an instance name (name, name#1, ...) are read from /proc.
using System.Globalization;
using System.IO;
using System.Linq;

namespace System.Diagnostics
{
    public class PerformanceCounter : IDisposable
    {
        private readonly string _counterName;
        private readonly string _instanceName;

        public PerformanceCounter(string categoryName, string counterName, string instanceName)
        {
            if (categoryName != "Process")
            {
                throw new InvalidOperationException($"Category \"{categoryName}\" does not exist.");
            }

            _counterName = counterName;
            _instanceName = instanceName;
        }

        /// <summary>
        /// Instance name#n is the n-th process of that name in the order of process IDs.
        /// </summary>
        public float NextValue()
        {
            int separator = _instanceName.LastIndexOf('#');
            string name = separator < 0 ? _instanceName : _instanceName[..separator];
            int index = separator < 0 ? 0 : int.Parse(_instanceName[(separator + 1)..], CultureInfo.InvariantCulture);
            int pid = Process.GetProcessesByName(name).Select(p => p.Id).OrderBy(id => id).ElementAtOrDefault(index);
            if (pid == 0)
            {
                throw new InvalidOperationException($"Instance \"{_instanceName}\" does not exist.");
            }

            return _counterName switch
            {
                "ID Process" => pid,
                "Creating Process ID" => ReadParentId(pid),
                _ => throw new InvalidOperationException($"Counter \"{_counterName}\" does not exist.")
            };
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        private static int ReadParentId(int pid)
        {
            string stat = File.ReadAllText($"/proc/{pid}/stat");
            // The fields after the command name, which ends with the last ")", are state, then the parent ID.
            return int.Parse(stat[(stat.LastIndexOf(')') + 2)..].Split(' ')[1], CultureInfo.InvariantCulture);
        }
    }
}
