/*
 * Runs the CloseVW7Manager program in-process through its entry point. One test checks that it
 * ends a process named like the server manager UI and returns quietly when no such process exists.
 * Another checks that it also ends a child that process started. The named processes are copies of
 * /bin/sleep and /bin/sh in a temp folder, so the tests need those binaries and chmod.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace Net48.Tests.CloseVW7Manager
{
    public class CloseVW7ManagerTests
    {
        private const string ManagerName = "SybeRen.Server.Manager.UI";

        private static void RunProgram()
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(CloseVW7ManagerTests).Assembly.Location), "CloseVW7Manager.exe");
            // Main is invoked with an empty argument array; an exception thrown inside it arrives
            // as a TargetInvocationException and fails the test.
            Assembly.LoadFrom(exe).EntryPoint.Invoke(null, new object[] { new string[0] });
        }

        [Fact]
        public void ClosesRunningServerManagerUi_AndEndsQuietlyWithoutOne()
        {
            // Processes of that name left from earlier runs are killed first, so the first run of
            // the program has nothing to close.
            foreach (Process left in Process.GetProcessesByName(ManagerName)) left.Kill();
            RunProgram();

            // A process of that name made for the try: a copy of sleep named like the manager UI.
            string dir = Path.Combine(Path.GetTempPath(), "CloseVW7ManagerTests");
            Directory.CreateDirectory(dir);
            string fake = Path.Combine(dir, ManagerName);
            File.Copy("/bin/sleep", fake, true);
            Process.Start("chmod", "+x \"" + fake + "\"").WaitForExit();
            using (Process manager = Process.Start(fake, "60"))
            {
                try
                {
                    // Polls up to 50 times every 100 ms, about 5 seconds, until the started
                    // process is visible by name.
                    for (int i = 0; i < 50 && Process.GetProcessesByName(ManagerName).Length == 0; i++) System.Threading.Thread.Sleep(100);
                    Assert.NotEmpty(Process.GetProcessesByName(ManagerName));
                    RunProgram();
                    Assert.True(manager.WaitForExit(5000));
                }
                finally
                {
                    if (!manager.HasExited) manager.Kill();
                }
            }
        }

        [Fact]
        public void KillsTheChildrenOfTheServerManagerUi()
        {
            // A shell named like the manager UI that starts a child and waits for it; the child
            // holds the shell's output open until it ends.
            string dir = Path.Combine(Path.GetTempPath(), "CloseVW7ManagerTests", "shell");
            Directory.CreateDirectory(dir);
            string fake = Path.Combine(dir, ManagerName);
            File.Copy("/bin/sh", fake, true);
            var start = new ProcessStartInfo(fake, "-c \"sleep 60 & echo $!; wait\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process manager = Process.Start(start))
            {
                // The shell's first output line is the child's process id. It is read before the
                // program runs, so the child can still be killed in finally.
                int child = int.Parse(manager.StandardOutput.ReadLine());
                try
                {
                    RunProgram();
                    // The output reaches its end only when both the shell and the child have
                    // closed it, so finishing within 5 seconds shows the child was ended too.
                    Assert.True(manager.StandardOutput.ReadToEndAsync().Wait(5000));
                }
                finally
                {
                    // If the child is already gone, GetProcessById throws, and that exception is
                    // ignored.
                    try { Process.GetProcessById(child).Kill(); } catch (System.Exception) { }
                    if (!manager.HasExited) manager.Kill();
                }
            }
        }
    }
}
