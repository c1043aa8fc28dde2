// Stand-in for System.Management (WMI), which Mono does not implement: ManagementObjectSearcher.Get
// there throws. It answers WQL queries on the Win32_Process class from this machine's process list
// (System.Diagnostics.Process), e.g. "select * from Win32_Process where name = 'X'". Name is the
// process name as this machine reports it (no ".exe" on Linux); ProcessId is the process id;
// ParentProcessId is the parent's id from /proc/<id>/stat (0 where it can't be read), read when it
// is first asked for (a where on it asks during Get).
// Only the members the product calls, and what their results need, are here.
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private static readonly Regex Wql = new Regex(
            @"^\s*select\s+.+?\s+from\s+(?<class>\w+)(\s+where\s+(?<prop>\w+)\s*=\s*('(?<text>(?:[^'\\]|\\.)*)'|(?<number>\d+)))?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match match = Wql.Match(queryString ?? string.Empty);
            if (!match.Success || !string.Equals(match.Groups["class"].Value, "Win32_Process", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("Only queries on Win32_Process are answered here: " + queryString);
            }
            string property = match.Groups["prop"].Success ? match.Groups["prop"].Value : null;
            string value = match.Groups["text"].Success ? Regex.Replace(match.Groups["text"].Value, @"\\(.)", "$1") : match.Groups["number"].Value;

            var found = new List<ManagementObject>();
            foreach (Process process in Process.GetProcesses())
            {
                ManagementObject item;
                try
                {
                    item = new ManagementObject(process.ProcessName, process.Id);
                }
                catch (InvalidOperationException)
                {
                    continue; // the process ended while the list was read
                }
                if (property == null || string.Equals(Convert.ToString(item[property]), value, StringComparison.OrdinalIgnoreCase))
                {
                    found.Add(item);
                }
            }
            return new ManagementObjectCollection(found);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public int Count => items.Count;

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly int processId;
        private uint? parentProcessId;

        internal ManagementObject(string name, int processId)
        {
            properties["Name"] = name;
            properties["ProcessId"] = (uint)processId;
            this.processId = processId;
        }

        // "/proc/<id>/stat" reads "id (name) state parent ..."; the name may hold blanks and ')'.
        private static uint ParentOf(int processId)
        {
            try
            {
                string stat = File.ReadAllText("/proc/" + processId + "/stat");
                return uint.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public object this[string propertyName]
        {
            get
            {
                if (string.Equals(propertyName, "ParentProcessId", StringComparison.OrdinalIgnoreCase))
                {
                    if (parentProcessId == null)
                    {
                        parentProcessId = ParentOf(processId);
                    }
                    return parentProcessId.Value;
                }
                object value;
                if (!properties.TryGetValue(propertyName, out value))
                {
                    throw new NotSupportedException("Win32_Process property not answered here: " + propertyName);
                }
                return value;
            }
        }
    }
}
