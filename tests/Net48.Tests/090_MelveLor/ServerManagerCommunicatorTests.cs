/*
 * Runs an end-to-end check of the device manager driving a separately started Server Manager
 * process over TCP on loopback. The constructor copies the Server Manager and runtime host build
 * outputs into a per-instance temp folder. It writes both config files so they share one free
 * port, starts the Server Manager through dotnet in console mode, and blocks until that port
 * accepts connections. The test connects through DeviceHandler, registers a project file, then
 * starts and stops it while watching /proc for the runtime host and collecting status events.
 * Dispose kills the Server Manager's children first, then the Server Manager itself, then deletes
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using MelveLor.Development;
using MelveLor.Development.Services;
using MelveLor.DeviceCommunicator.ServerManager;
using MelveLor.DeviceManager;
using RaldeRen.Communication;
using RaldeRen.Development.Shared.Enums;
using RaldeRen.RuntimeManagement;
using RaldeRen.ServerManager.Controlling;
using Xunit;
using RegisterProjectSuccess = RaldeRen.ServerManager.Controlling.RegisterProjectSuccess;
using ProtocolType = RaldeRen.Development.Shared.Enums.ProtocolType;

namespace Net48.Tests.ServerManagerCommunicator
{
    /// <summary>
    /// The studio's device manager (047) with the "ServerManager" communicator (090) against the
    /// built Server Manager program (032, net10.0) on a free loopback port, with its settings in a
    /// test folder. The Server Manager starts the runtime host (108) for the project, from a copy
    /// whose settings name the same local channel port.
    /// </summary>
    public class ServerManagerCommunicatorTests : IDisposable
    {
        /// <summary>
        /// Unique temp folder for each test class instance; it holds the copied binaries, the
        /// project, the settings, data and logs, and Dispose deletes it recursively.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "sm090-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Chosen once per instance, before the constructor body runs. The same value goes into
        /// both config files and into the connect call, so the runtime host and the device manager
        /// both meet the Server Manager on this port.
        /// </summary>
        private readonly int port = FreePort();
        private readonly Process serverManager;

        /// <summary>
        /// Connection description handed to ConnectDeviceAsync; the test sets HostName, Port,
        /// Timeout and Protocol, and PortSSL keeps its default of 0.
        /// </summary>
        private class ConnectionInfo : IConnectionInfoSSL
        {
            public string HostName { get; set; }
            public int Port { get; set; }
            public int Timeout { get; set; }
            public ProtocolType Protocol { get; set; }
            public int PortSSL { get; set; }
        }

        public ServerManagerCommunicatorTests()
        {
            string app = Path.Combine(root, "app");
            string bin = BinDirectory("032_RaldeRenServerManager");
            foreach (string file in Directory.GetFiles(bin, "*", SearchOption.AllDirectories))
            {
                // Substring(bin.Length + 1) drops the bin path and its separator, so
                // bin/runtimes/x/lib.dll lands at app/runtimes/x/lib.dll and the relative layout
                // of the build output is kept.
                string target = Path.Combine(app, file.Substring(bin.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            string runtime = Path.Combine(root, "runtime");
            string runtimeBin = BinDirectory("108_RaldeRen");
            foreach (string file in Directory.GetFiles(runtimeBin, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(runtime, file.Substring(runtimeBin.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // Written after the copy, and WriteAllText overwrites, so this replaces any config
            // that came with the build output; it sets the runtime host's local TCP port to the
            // test port.
            File.WriteAllText(Path.Combine(runtime, "SybeRen.Server.dll.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                "<add key=\"CommunicationSettings.LocalTcpPort\" value=\"" + port + "\" /></appSettings></configuration>");
            // Redirects the data, log and license directories into the temp folder and the runtime
            // directory to the copy made above, while the gateway and web server entries point
            // straight at the sibling build outputs; the communication port is the test port.
            File.WriteAllText(Path.Combine(app, "SybeRen.Server.Manager.dll.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                "<add key=\"CommonDataDirectory\" value=\"" + Path.Combine(root, "data") + "\" />" +
                "<add key=\"CommonLoggingDirectory\" value=\"" + Path.Combine(root, "log") + "\" />" +
                "<add key=\"LicenseDirectory\" value=\"" + Path.Combine(root, "license") + "\" />" +
                "<add key=\"RuntimeDirectory\" value=\"" + runtime + "\" />" +
                "<add key=\"WebGatewayServerDirectory\" value=\"" + BinDirectory("066_part") + "\" />" +
                "<add key=\"WebServerDirectory\" value=\"" + BinDirectory("118_WebServer") + "\" />" +
                "<add key=\"Communication.Port\" value=\"" + port + "\" />" +
                "<add key=\"Communication.TcpEnabled\" value=\"false\" />" +
                "<add key=\"Communication.SslEnabled\" value=\"false\" />" +
                "<add key=\"CommunicationSettings.LocalTcpPort\" value=\"" + port + "\" />" +
                "</appSettings></configuration>");

            // Runs the dll through the dotnet host with /mode=console; the working directory is
            // the temp root and both output streams are redirected instead of shown.
            var startInfo = new ProcessStartInfo("dotnet", "\"" + Path.Combine(app, "SybeRen.Server.Manager.dll") + "\" /mode=console")
            {
                WorkingDirectory = root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            serverManager = Process.Start(startInfo);
            // Empty handlers plus BeginOutputReadLine/BeginErrorReadLine keep draining the
            // redirected pipes, so the child does not block once a pipe buffer fills.
            serverManager.OutputDataReceived += (s, e) => { };
            serverManager.ErrorDataReceived += (s, e) => { };
            serverManager.BeginOutputReadLine();
            serverManager.BeginErrorReadLine();
            // Polls every 200 ms for up to 30 s until a TCP connect to the test port succeeds; the
            // message names the port if it never does.
            Assert.True(WaitFor(CanConnect, 30), "The Server Manager does not listen on 127.0.0.1:" + port);
        }

        public void Dispose()
        {
            // Children are killed before the Server Manager so the runtime host it started does
            // not outlive the test; a process that already exited throws, and that is ignored.
            foreach (int child in ChildProcesses(serverManager.Id))
            {
                try { Process.GetProcessById(child).Kill(); } catch (Exception) { }
            }
            // Lets the Server Manager reap its runtime before it ends itself.
            WaitFor(() => !ChildProcesses(serverManager.Id).Any(), 5);
            // Kill only if still running, then wait up to 10 s; errors are swallowed so cleanup
            // always reaches the folder delete.
            try { if (!serverManager.HasExited) { serverManager.Kill(); serverManager.WaitForExit(10000); } } catch (Exception) { }
            // A failed delete, for example on a file still held open, leaves the folder behind
            // without failing the test.
            try { Directory.Delete(root, true); } catch (Exception) { }
        }

        /// <summary>
        /// Walks up from the test's base directory until a folder holding Embedded.sln is found,
        /// then returns &lt;that&gt;/&lt;part&gt;/bin/Debug/net10.0. If no ancestor holds the
        /// solution, dir ends as null and the FullName access throws.
        /// </summary>
        private static string BinDirectory(string part)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Embedded.sln")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, part, "bin", "Debug", "net10.0");
        }

        /// <summary>
        /// Binding port 0 lets the OS assign a free loopback port; it is read back from the
        /// endpoint and released so the Server Manager can bind it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int free = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return free;
        }

        private bool CanConnect()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the condition every 200 ms until it holds or the time is up, then checks once
        /// more, so a condition that turns true right at the deadline still counts; with seconds =
        /// 0 only that final check runs.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(seconds))
            {
                if (condition())
                    return true;
                Thread.Sleep(200);
            }
            return condition();
        }

        /// <summary>
        /// Races the task against a delay; if the delay finishes first the assert fails with the
        /// timeout, otherwise the task's result or exception comes back. The task that loses the
        /// race is not cancelled.
        /// </summary>
        private static async Task<T> Within<T>(Task<T> task, int seconds = 20)
        {
            Assert.True(await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(seconds))) == task, "No answer within " + seconds + " s");
            return await task;
        }

        /// <summary>(pid, command line) of the processes whose parent is the given one (Linux /proc).</summary>
        private static IEnumerable<int> ChildProcesses(int parent) =>
            ChildCommandLines(parent).Select(c => c.Key);

        /// <summary>The runtime hosts started from the test folder's copy of 108 for the project.</summary>
        private IEnumerable<int> RuntimeProcesses()
        {
            // Scans every /proc entry and keeps the pids whose command line contains both this
            // test folder's runtime path and the project key argument, so runtime hosts from other
            // folders are not counted. The NULs between arguments become spaces, and entries that
            // vanish, can't be read or have a non-numeric name are skipped through the caught
            // exceptions.
            var found = new List<int>();
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                try
                {
                    string commandLine;
                    using (var reader = new StreamReader(Path.Combine(dir, "cmdline")))
                        commandLine = reader.ReadToEnd().Replace('\0', ' ');
                    if (commandLine.Contains(Path.Combine(root, "runtime")) && commandLine.Contains("/projectkey:Plant(V7.3)"))
                        found.Add(int.Parse(Path.GetFileName(dir)));
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
                catch (FormatException) { }
            }
            return found;
        }

        /// <summary>
        /// Maps pid to command line for each process whose parent pid equals parent. In stat the
        /// name sits in parentheses and may hold spaces, so parsing starts two characters after the
        /// last ')', where the fields are state then ppid. Example: "123 (dot net) S 45 ..." gives
        /// "S 45 ..." and index 1 is 45.
        /// </summary>
        private static Dictionary<int, string> ChildCommandLines(int parent)
        {
            var found = new Dictionary<int, string>();
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                if (!int.TryParse(Path.GetFileName(dir), out int pid))
                    continue;
                try
                {
                    string stat = File.ReadAllText(Path.Combine(dir, "stat"));
                    if (int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]) == parent)
                        found[pid] = File.ReadAllText(Path.Combine(dir, "cmdline")).Replace('\0', ' ');
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return found;
        }

        /// <summary>
        /// The connection is checked end to end: register, start, stop, the runtime host process
        /// appearing and ending, the status events, and the disconnect.
        /// </summary>
        [Fact]
        public async Task Device_manager_registers_starts_and_stops_a_project_through_the_Server_Manager()
        {
            // Writes a minimal project file named Plant, with ProjectType Server and version 7.3
            // and one internal channel holding one Int32 variable; the later calls pass Plant and
            // 7.3, and RuntimeProcesses matches Plant(V7.3).
            string project = Path.Combine(root, "projects", "Plant");
            Directory.CreateDirectory(project);
            string vw7 = Path.Combine(project, "Plant.vw7");
            File.WriteAllText(vw7,
                "<ProjectFile xmlns=\"clr-namespace:RaldeRen.ProjectFileModel;assembly=SybeRen.ProjectFileModel\"><ProjectFile.Systems>" +
                "<ProjectSystem><ProjectSystem.GlobalConfig><GlobalConfig DBVersion=\"7.3.3.0\" Lcid=\"1033\" ProjectType=\"Server\" RaldeRenVersion=\"7.3\" /></ProjectSystem.GlobalConfig></ProjectSystem>" +
                "<LanguageSystem><LanguageSystem.Languages><Language Name=\"English\" Lcid=\"1033\" /></LanguageSystem.Languages></LanguageSystem>" +
                "<VariableSystem><VariableSystem.Channels><Channel Name=\"Internal\" ChannelType=\"Intern\"><Channel.Variables>" +
                "<Variable Name=\"Level\" DataType=\"Int32\" GroupName=\"Default\" /></Channel.Variables></Channel></VariableSystem.Channels>" +
                "<VariableSystem.VariableGroups><VariableGroup Name=\"Default\" ActivationMode=\"Always\" /></VariableSystem.VariableGroups></VariableSystem>" +
                "<LoggingSystem /></ProjectFile.Systems></ProjectFile>");

            // The studio's settings name the installed communicators.
            string settingsFile = Path.Combine(root, "Settings.xml");
            // The section path DeviceManager/DeviceHandler/InstalledCommunicators/ServerManager
            // names the assembly and class to load; the innermost section name is the key passed
            // to LoadDeviceCommunicator below.
            new XElement("Settings",
                new XElement("Section", new XAttribute("Name", "DeviceManager"),
                    new XElement("Section", new XAttribute("Name", "DeviceHandler"),
                        new XElement("Section", new XAttribute("Name", "InstalledCommunicators"),
                            new XElement("Section", new XAttribute("Name", "ServerManager"),
                                new XElement("Value", new XAttribute("Name", "assembly"), "MelveLor.DeviceCommunicator.ServerManager"),
                                new XElement("Value", new XAttribute("Name", "className"), "MelveLor.DeviceCommunicator.ServerManager.ServerManagerCommunicator")))))).Save(settingsFile);
            // The instance is not kept; only its construction from the settings file matters here.
            new Settings(settingsFile);

            var deviceHandler = new DeviceHandler(new DeviceSettingsSection(new XElement("DeviceSettings")));
            Assert.True(deviceHandler.LoadDeviceCommunicator("ServerManager"));
            // The connection info asks for a timeout of 10, and Within also caps the whole connect
            // at its default of 20 s.
            Assert.True(await Within(deviceHandler.ConnectDeviceAsync(new ConnectionInfo { HostName = "127.0.0.1", Port = port, Timeout = 10, Protocol = ProtocolType.ProtocolTcp })));
            // The connection must be a ServerManagerConnection; from here on its status events are
            // collected in order, so the start and stop transitions can be checked at the end.
            var device = Assert.IsType<ServerManagerConnection>(deviceHandler.DeviceConnection);
            var statuses = new List<RuntimeStatus>();
            device.ProjectStatusChanged += (sender, status) => statuses.Add(status);

            // Either outcome is accepted, so the test also passes when the Server Manager already
            // knows the project.
            Assert.Contains(await Within(device.RegisterProjectAsync(vw7)), new[] { RegisterProjectSuccess.Succeeded, RegisterProjectSuccess.AlreadyRegistered });
            Assert.True(await device.IsProjectRegisteredAsync("Plant", "7.3"));
            Assert.True(await device.CanStartProjectAsync("Plant", "7.3"));
            Assert.False(await device.IsProjectRunningAsync("Plant", "7.3"));

            // The device's list of runtimes fills from the Server Manager's project events after the registration.
            bool startedOk = false;
            // Retries the start up to 25 times with 200 ms pauses, each attempt capped at 60 s,
            // and stops at the first true; the assignment inside the condition keeps the last
            // result for the assert below.
            for (int i = 0; i < 25 && !(startedOk = await Within(device.StartProjectAsync("Plant", "7.3"), 60)); i++)
                await Task.Delay(200);
            Assert.True(startedOk, "The project did not start");
            Assert.True(await device.IsProjectRunningAsync("Plant", "7.3"));
            // Exactly one runtime host, started from this folder's copy for this project, must
            // exist.
            Assert.Single(RuntimeProcesses());

            // The runtime host leaves the project and ends; the project reports stopped.
            Assert.True(await Within(device.StopProjectAsync("Plant", "7.3"), 30));
            // Polls /proc every 200 ms for up to 15 s until no matching runtime host remains.
            Assert.True(WaitFor(() => !RuntimeProcesses().Any(), 15), "The runtime host did not end on stop");
            Assert.False(await device.IsProjectRunningAsync("Plant", "7.3"));
            Assert.Contains(RuntimeStatus.Running, statuses);
            // The last event must be Stopped; the failure message lists every collected status in
            // order, to show the sequence.
            Assert.True(statuses.Last() == RuntimeStatus.Stopped, string.Join(",", statuses));

            deviceHandler.DisconnectDevice();
            Assert.False(deviceHandler.IsConnected);
        }
    }
}
