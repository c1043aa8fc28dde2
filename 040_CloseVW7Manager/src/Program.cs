/*
 * Ends a named running process and its direct children, using WMI to find processes whose parent
 * ID matches the first process found by that name, killing each child and then the process itself.
 */
using System;
using System.Diagnostics;
using System.Management;

namespace CloseVW7Manager
{
    class Program
    {

        static void Main(string[] args)
        {
            KillProcessAndChildren("SybeRen.Server.Manager.UI");
        }
        private static void KillProcessAndChildren(string name)
        {
            // Backslashes and single quotes are escaped so the name can sit inside the
            // single-quoted WQL string literal.
            string escapedName = (name ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            ManagementObjectSearcher processSearcher = new ManagementObjectSearcher
              ("select * from Win32_Process where name = '"+ escapedName + "'");
            ManagementObjectCollection processCollection = processSearcher.Get();
            try
            {
                Process[] processe = Process.GetProcesses();
                // Only the first match, index 0, is handled; other processes with the same name
                // are left running.
                Process[] proceesesToClose = Process.GetProcessesByName(name);
                if (proceesesToClose.Length > 0)
                {
                    ManagementObjectSearcher childSearcher = new ManagementObjectSearcher
                      ("select * from Win32_Process where ParentProcessId = " + proceesesToClose[0].Id);
                    // The query matches direct children only; grandchildren are not reached.
                    foreach (ManagementObject child in childSearcher.Get())
                    {
                        try
                        {
                            // GetProcessById throws ArgumentException for a child that has already
                            // exited; catching it lets the loop continue.
                            Process.GetProcessById(Convert.ToInt32(child["ProcessId"])).Kill();
                        }
                        catch (ArgumentException)
                        {
                        }
                    }
                    // The parent is killed only after its children.
                    proceesesToClose[0].Kill();
                }
            }
            catch (ArgumentException)
            {
            }
        }
    }
}
