/*
 * Helpers start the Server Manager and a copy of the runtime host as child processes on one free
 * loopback port, register a generated project "Plant" (7.3) and drive its runtime through the
 * control SDK; other test classes reuse them as internal statics. The usual order is NewProject,
 * an optional AddLevelAlarmAndTrend, Save, then StartProjectAsync, with CleanUp on dispose. Each
 * instance works in its own temp root. Host processes are found by scanning /proc and the manager
 * is signalled through libc, so the helpers assume a Linux system.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using RaldeRen.RuntimeManagement;
using RaldeRen.ServerManager.Controlling;
using Xunit;
using Pfm = RaldeRen.ProjectFileModel;
using RegisterProjectSuccess = RaldeRen.ServerManager.Controlling.RegisterProjectSuccess;

namespace Net.Tests.RuntimeHost
{
    /// <summary>
    /// The job "start a project": the Server Manager (032) starts the runtime host (108, "SybeRen.Server") for a
    /// registered project folder; the host loads the project file, starts its modules, opens its channel and reports
    /// Running; a stop returns once the host has ended and reports the project stopped; the project starts again at once
    /// and stops again.
    /// </summary>
    public class RuntimeHostStartTests : IDisposable
    {
        /// <summary>
        /// The GUID gives each test instance its own folder, so tests running in parallel never
        /// share copies or project files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "rt108-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Chosen once per instance; the manager's port and the host's local channel port are both
        /// set to this value.
        /// </summary>
        private readonly int port = FreePort();
        /// <summary>
        /// Kept so that Dispose can still kill the manager when an assertion fails part way
        /// through.
        /// </summary>
        private Process? manager;

        public void Dispose() => CleanUp(root, manager);

        /// <summary>
        /// Ends the runtime hosts started from root's copy and the given processes, and deletes root.
        /// </summary>
        internal static void CleanUp(string root, params Process?[] started)
        {
            // The hosts are started by the manager, not by the test, so they are found by command
            // line. ArgumentException means the process is already gone; InvalidOperationException
            // means it exited.
            foreach (var pid in RuntimeProcesses(root))
            {
                try { Process.GetProcessById(pid).Kill(true); } catch (ArgumentException) { } catch (InvalidOperationException) { }
            }
            foreach (var process in started)
            {
                // Null entries and processes that have already exited are skipped; Kill(true) also
                // ends any child processes.
                try { if (process is { HasExited: false }) process.Kill(true); } catch (InvalidOperationException) { }
            }
            // Failures to delete are ignored, so a file that is still locked leaves the folder
            // behind instead of failing Dispose.
            try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        [Fact]
        public async Task The_server_manager_starts_the_project_the_host_reports_running_and_stops()
        {
            // A project with an internal variable and its server modules besides the storage, which always runs.
            var projectFile = NewProject(root, "VariableServer", "LanguageServer");
            projectFile.Save();

            var (process, control, runtimeControl) = await StartProjectAsync(root, port, projectFile.FilePath);
            manager = process;
            // Exactly one host must run for this root and project key once the start has reported
            // Running.
            Assert.Single(RuntimeProcesses(root));
            Assert.Equal(RuntimeStatus.Running, runtimeControl.Status);

            // Stop: the stop completes once the host has ended, with the project stopped; the same control starts the
            // project again at once.
            using (var stopTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(20)))
                await runtimeControl.StopAsync(stopTimeout.Token);
            // Checked right after StopAsync returns, because the stop completes only after the
            // host process has ended.
            Assert.Empty(RuntimeProcesses(root));
            Assert.Equal(RuntimeStatus.Stopped, runtimeControl.Status);
            using (var restartTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
                Assert.Equal(RuntimeStatus.Running, await runtimeControl.StartAsync(restartTimeout.Token));
            Assert.Single(RuntimeProcesses(root));

            // The project stops again, stopped also for a new connection; the same folder registered again is answered.
            using (var stopTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(20)))
                await runtimeControl.StopAsync(stopTimeout.Token);
            Assert.Empty(RuntimeProcesses(root));
            var second = new ServerManagerControl();
            await second.ConnectAsync("127.0.0.1", port);
            Assert.Equal(RuntimeStatus.Stopped, (await (await second.GetRegisteredProjectAsync("Plant", "7.3")).GetRuntimeControlAsync()).Status);
            await second.DisconnectAsync();
            // Registering the same file again may be answered either way; both answers are
            // accepted.
            Assert.Contains(await control.RegisterProjectAsync(projectFile.FilePath), new[] { RegisterProjectSuccess.AlreadyRegistered, RegisterProjectSuccess.RegistrationChanged });
            await control.DisconnectAsync();

            // libc kill returns 0 when the signal was delivered; the manager must then shut down
            // by itself within 20 s.
            Assert.Equal(0, kill(manager.Id, 15)); // SIGTERM
            Assert.True(manager.WaitForExit(TimeSpan.FromSeconds(20)));
        }

        /// <summary>
        /// A server project "Plant" (runtime 7.3) in root/projects with an internal variable "Level" and the given server
        /// modules.
        /// </summary>
        internal static Pfm.ProjectFile NewProject(string root, params string[] serverModules)
        {
            string project = Path.Combine(root, "projects", "Plant");
            Directory.CreateDirectory(project);
            // The project file is Plant.vw7 in root/projects/Plant and is written by the XAML
            // factory when Save is called.
            var projectFile = new Pfm.ProjectFile(new Pfm.ProjectFileFactoryXaml(), Path.Combine(project, "Plant.vw7"));
            var projectSystem = new Pfm.ProjectSystem { ServerConfig = new Pfm.ServerConfig(), ClientConfig = new Pfm.ClientConfig() };
            // 1033 matches the "English" entry added below, so the start language is one the
            // project defines.
            projectSystem.GlobalConfig.Lcid = 1033;
            // "7.3" is the version that GetRegisteredProjectAsync and the
            // "/projectkey:Plant(V7.3)" match in RuntimeProcesses expect.
            projectSystem.GlobalConfig.RaldeRenVersion = "7.3";
            projectSystem.GlobalConfig.ProjectType = "Server";
            // Each named module is added as active; modules that are not named are absent from the
            // server config.
            foreach (var name in serverModules)
                projectSystem.ServerConfig.ServerComponents.Add(new Pfm.ServerComponent { Name = name, Active = true });
            projectFile.Systems.Add(projectSystem);
            projectFile.Systems.Add(new Pfm.LoggingSystem());
            var languages = new Pfm.LanguageSystem();
            languages.Languages.Add(new Pfm.Language { Name = "English", Lcid = 1033 });
            languages.Languages.Add(new Pfm.Language { Name = "German", Lcid = 1031 });
            projectFile.Systems.Add(languages);
            var variables = new Pfm.VariableSystem();
            // The variable below refers to this group by name, and the group's Always mode keeps
            // it active.
            variables.VariableGroups.Add(new Pfm.VariableGroup { Name = "Default", ActivationMode = Pfm.VariableGroupActivationMode.Always });
            var channel = new Pfm.Channel { Name = "Internal", ChannelType = Pfm.ChannelType.Intern };
            variables.Channels.Add(channel);
            // The dictionary key and the variable name are both "Level", the name that the alarm,
            // the trend and the clients use.
            channel.Variables.Add("Level", new Pfm.Variable { Name = "Level", DataType = Pfm.VariableDataType.Int32, GroupName = "Default" });
            projectFile.Systems.Add(variables);
            return projectFile;
        }

        /// <summary>
        /// Adds to the project the numeric alarm "Level" (group "Tank") of the given priority on the variable "Level"
        /// (value 3 raises "High") and the cyclic trend archive "Kiln" (500 ms) recording "Level".
        /// </summary>
        internal static void AddLevelAlarmAndTrend(Pfm.ProjectFile projectFile, int alarmPriority = 0)
        {
            var alarms = new Pfm.AlarmSystem();
            // The value alarm below refers to this class by its name, "Alarm".
            alarms.AlarmClasses.Add(new Pfm.AlarmClass { Name = "Alarm" });
            var levelType = new Pfm.ValueAlarmType { Name = "LevelLimits" };
            levelType.Values.Add(new Pfm.ValueAlarm { Name = "High", Value = 3, ClassName = "Alarm" });
            alarms.ValueAlarmTypes.Add(levelType);
            var group = new Pfm.AlarmGroup { Name = "Tank" };
            // TypeName links the alarm to the "LevelLimits" type above, and EventVariableFullName
            // ties it to "Level".
            group.Alarms.Add(new Pfm.Alarm { Name = "Level", Type = Pfm.AlarmType.Numeric, TypeName = "LevelLimits", EventVariableFullName = "Level", Priority = alarmPriority });
            alarms.AlarmGroups.Add(group);
            projectFile.Systems.Add(alarms);
            var trends = new Pfm.TrendSystem();
            // Cyclic sampling every 500 ms stores the value each cycle, whether or not it changes.
            var archive = new Pfm.TrendArchive { Name = "Kiln", SampleMode = Pfm.SampleMode.Cyclic, ScanTime = 500 };
            archive.Trends.Add(new Pfm.Trend { Name = "Level", TrendVariableFullName = "Level" });
            trends.Archives.Add(archive);
            projectFile.Systems.Add(trends);
        }

        /// <summary>
        /// The Server Manager program (032) beside a copy of the runtime host (108), both on the local channel port; the
        /// project is registered through the control SDK (065) and its runtime started, as a client of the Server
        /// Manager does it.
        /// </summary>
        internal static async Task<(Process manager, ServerManagerControl control, RuntimeControl runtimeControl)> StartProjectAsync(string root, int port, string projectFilePath)
        {
            string runtime = Path.Combine(root, "runtime");
            // The host build is copied under root/runtime. That path is how RuntimeProcesses
            // recognises the hosts of this test.
            CopyDirectory(BinDirectory("108_RaldeRen"), runtime);
            // The host's config carries only the local channel port, so it reaches the manager on
            // the same port.
            File.WriteAllText(Path.Combine(runtime, "SybeRen.Server.dll.config"), Settings(("CommunicationSettings.LocalTcpPort", port.ToString())));
            string app = Path.Combine(root, "app");
            CopyDirectory(BinDirectory("032_RaldeRenServerManager"), app);
            // RuntimeDirectory points the manager at the copied host. The data, log and license
            // folders all lie under root, so CleanUp removes them.
            File.WriteAllText(Path.Combine(app, "SybeRen.Server.Manager.dll.config"), Settings(
                ("CommonDataDirectory", Path.Combine(root, "data")), ("CommonLoggingDirectory", Path.Combine(root, "log")),
                ("LicenseDirectory", Path.Combine(root, "license")), ("RuntimeDirectory", runtime),
                ("Communication.Port", port.ToString()), ("Communication.TcpEnabled", "false"), ("Communication.SslEnabled", "false"),
                ("CommunicationSettings.LocalTcpPort", port.ToString())));

            // The manager dll runs through dotnet in console mode with root as its working
            // directory.
            var startInfo = new ProcessStartInfo("dotnet") { WorkingDirectory = root, RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(Path.Combine(app, "SybeRen.Server.Manager.dll"));
            startInfo.ArgumentList.Add("/mode=console");
            var manager = Process.Start(startInfo)!;
            // Output is redirected and read asynchronously into empty handlers, so the child's
            // pipes are drained and a full buffer cannot block it.
            manager.OutputDataReceived += (_, _) => { };
            manager.ErrorDataReceived += (_, _) => { };
            manager.BeginOutputReadLine();
            manager.BeginErrorReadLine();

            var control = new ServerManagerControl();
            // One stopwatch covers both loops: connecting is retried for up to 20 s, and polling
            // for the registration stops at 30 s in total.
            var watch = Stopwatch.StartNew();
            while (!control.IsConnected)
            {
                try { await control.ConnectAsync("127.0.0.1", port); }
                catch (Exception) when (watch.Elapsed < TimeSpan.FromSeconds(20)) { await Task.Delay(300); } // not listening yet
            }
            await control.RegisterProjectAsync(projectFilePath);
            RuntimeControl? runtimeControl = null;
            // The registration or its runtime control may not be there yet, so the query is
            // repeated every 300 ms.
            while (runtimeControl == null && watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                var registration = await control.GetRegisteredProjectAsync("Plant", "7.3");
                runtimeControl = registration == null ? null : await registration.GetRuntimeControlAsync();
                if (runtimeControl == null)
                    await Task.Delay(300);
            }
            using var startTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
            // The start has 30 s to report Running; any other status fails the calling test.
            Assert.Equal(RuntimeStatus.Running, await runtimeControl!.StartAsync(startTimeout.Token));
            return (manager, control, runtimeControl);
        }

        /// <summary>
        /// Builds an app.config with one appSettings entry per pair, in the given order, e.g.
        /// ("A","1") gives a single &lt;add key="A" value="1" /&gt; line.
        /// </summary>
        internal static string Settings(params (string key, string value)[] entries) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <appSettings>\n" +
            string.Concat(entries.Select(e => $"    <add key=\"{e.key}\" value=\"{e.value}\" />\n")) +
            "  </appSettings>\n</configuration>\n";

        /// <summary>
        /// The runtime hosts of project Plant (7.3) started from root's copy of 108.
        /// </summary>
        internal static int[] RuntimeProcesses(string root)
        {
            var found = new List<int>();
            foreach (var dir in Directory.EnumerateDirectories("/proc"))
            {
                // Only the numeric entries of /proc are processes.
                if (!int.TryParse(Path.GetFileName(dir), out int pid))
                    continue;
                try
                {
                    // cmdline holds the arguments separated by NUL bytes; they are turned into
                    // spaces so one Contains call can match across them.
                    string commandLine = File.ReadAllText(Path.Combine(dir, "cmdline")).Replace('\0', ' ');
                    // The path prefix matches the copied host's file whatever its extension, and
                    // the project key narrows the match to Plant 7.3.
                    if (commandLine.Contains(Path.Combine(root, "runtime", "SybeRen.Server")) && commandLine.Contains("/projectkey:Plant(V7.3)"))
                        found.Add(pid);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return found.ToArray();
        }

        internal static string BinDirectory(string part)
        {
            // Walks up from the test binaries to the folder that holds Embedded.sln, the solution
            // root.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Embedded.sln")))
                dir = dir.Parent;
            // The configuration is the name of the base directory's parent, e.g. Debug for
            // .../bin/Debug/net10.0/, so the copied builds match the tests' own configuration.
            string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
            return Path.Combine(dir!.FullName, part, "bin", configuration, "net10.0");
        }

        internal static void CopyDirectory(string from, string to)
        {
            foreach (var file in Directory.EnumerateFiles(from, "*", SearchOption.AllDirectories))
            {
                // Keeps each file's path relative to from. File.Copy without overwrite throws if
                // the target file already exists.
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                File.Copy(file, target);
            }
        }

        internal static int FreePort()
        {
            // Port 0 lets the system pick an unused loopback port. The listener is stopped at once
            // so that the manager and the host can bind the port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int free = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return free;
        }

        /// <summary>
        /// Polls every 200 ms while blocking the thread, then checks once more after the timeout,
        /// so a condition that became true during the last sleep still counts.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition, TimeSpan timeout)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < timeout)
            {
                if (condition())
                    return true;
                Thread.Sleep(200);
            }
            return condition();
        }

        /// <summary>
        /// The return value is 0 on success; SetLastError keeps errno available when the call
        /// fails.
        /// </summary>
        [DllImport("libc", SetLastError = true)]
        private static extern int kill(int pid, int sig);
    }
}
