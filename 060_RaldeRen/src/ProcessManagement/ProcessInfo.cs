/*
 * Settable record of one process's name, process and session IDs, command line, executable path
 * and creation time as text.
 */
namespace RaldeRen.ProcessManagement
{
    public class ProcessInfo
    {
        public string Name { get; set; }

        public uint ProcessId { get; set; }

        public uint SessionId { get; set; }

        public string CommandLine { get; set; }

        public string CreationTime { get; set; }

        public string ExecutablePath { get; set; }
    }
}
