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
    /// test folder. The Server Manager starts the runtime stand-in (stubs/ProjectServer) for the
    /// project; the test answers on the channel for that runtime (status report and its
    /// runtime-control service), as the runtime host does, under the id from its command line.
    /// </summary>
    public class ServerManagerCommunicatorTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "sm090-" + Guid.NewGuid().ToString("N"));
        private readonly int port = FreePort();
        private readonly Process serverManager;
        private LocalChannelClient runtimeChannel;

        private class ConnectionInfo : IConnectionInfoSSL
        {
            public string HostName { get; set; }
            public int Port { get; set; }
            public int Timeout { get; set; }
            public ProtocolType Protocol { get; set; }
            public int PortSSL { get; set; }
        }

        /// <summary>The runtime's side: it obeys a stop and reports Stopped.</summary>
        private class RuntimeAnswer : IRuntimeControlExecution
        {
            public RuntimeServerManagerProxy ServerManager;
            public Guid RuntimeId;
            public volatile bool StopReceived;

            public bool InitiateStartBy(ClientInfo client, RaldeRen.RuntimeManagement.ProjectShutdownMode mode) => true;

            public bool InitiateStopBy(ClientInfo client, bool forceShutdown)
            {
                StopReceived = true;
                ServerManager.SetProjectStatus(RuntimeId, new RemServerProjectStatus { Status = RemServerRuntimeStatus.Stopped });
                return true;
            }
        }

        public ServerManagerCommunicatorTests()
        {
            string app = Path.Combine(root, "app");
            string bin = BinDirectory("032_RaldeRenServerManager");
            foreach (string file in Directory.GetFiles(bin, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(app, file.Substring(bin.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            File.WriteAllText(Path.Combine(app, "SybeRen.Server.Manager.dll.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                "<add key=\"CommonDataDirectory\" value=\"" + Path.Combine(root, "data") + "\" />" +
                "<add key=\"CommonLoggingDirectory\" value=\"" + Path.Combine(root, "log") + "\" />" +
                "<add key=\"LicenseDirectory\" value=\"" + Path.Combine(root, "license") + "\" />" +
                "<add key=\"RuntimeDirectory\" value=\"" + BinDirectory(Path.Combine("stubs", "ProjectServer")) + "\" />" +
                "<add key=\"WebGatewayServerDirectory\" value=\"" + BinDirectory("066_part") + "\" />" +
                "<add key=\"WebServerDirectory\" value=\"" + BinDirectory("118_WebServer") + "\" />" +
                "<add key=\"Communication.Port\" value=\"" + port + "\" />" +
                "<add key=\"Communication.TcpEnabled\" value=\"false\" />" +
                "<add key=\"Communication.SslEnabled\" value=\"false\" />" +
                "<add key=\"CommunicationSettings.LocalTcpPort\" value=\"" + port + "\" />" +
                "</appSettings></configuration>");

            var startInfo = new ProcessStartInfo("dotnet", "\"" + Path.Combine(app, "SybeRen.Server.Manager.dll") + "\" /mode=console")
            {
                WorkingDirectory = root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            serverManager = Process.Start(startInfo);
            serverManager.OutputDataReceived += (s, e) => { };
            serverManager.ErrorDataReceived += (s, e) => { };
            serverManager.BeginOutputReadLine();
            serverManager.BeginErrorReadLine();
            Assert.True(WaitFor(CanConnect, 30), "The Server Manager does not listen on 127.0.0.1:" + port);
        }

        public void Dispose()
        {
            try { runtimeChannel?.Disconnect(); } catch (Exception) { }
            foreach (int child in ChildProcesses(serverManager.Id))
            {
                try { Process.GetProcessById(child).Kill(); } catch (Exception) { }
            }
            // Lets the Server Manager reap its runtime before it ends itself.
            WaitFor(() => !ChildProcesses(serverManager.Id).Any(), 5);
            try { if (!serverManager.HasExited) { serverManager.Kill(); serverManager.WaitForExit(10000); } } catch (Exception) { }
            try { Directory.Delete(root, true); } catch (Exception) { }
        }

        private static string BinDirectory(string part)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Embedded.sln")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, part, "bin", "Debug", "net10.0");
        }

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

        private static async Task<T> Within<T>(Task<T> task, int seconds = 20)
        {
            Assert.True(await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(seconds))) == task, "No answer within " + seconds + " s");
            return await task;
        }

        /// <summary>(pid, command line) of the processes whose parent is the given one (Linux /proc).</summary>
        private static IEnumerable<int> ChildProcesses(int parent) =>
            ChildCommandLines(parent).Select(c => c.Key);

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
        /// Waits for the runtime the Server Manager starts for the project, then connects as that
        /// runtime (its /guid: argument), offers its runtime control and reports Running.
        /// </summary>
        private async Task<RuntimeAnswer> AnswerForRuntimeAsync(string projectKey)
        {
            string commandLine = null;
            Assert.True(WaitFor(() => (commandLine = ChildCommandLines(serverManager.Id).Values.FirstOrDefault(c => c.Contains("/projectkey:" + projectKey))) != null, 20),
                "The Server Manager did not start the project's runtime");
            Guid runtimeId = Guid.Parse(commandLine.Split(' ').First(a => a.StartsWith("/guid:")).Substring("/guid:".Length));

            var settings = new CommunicationSettings { LocalTcpPort = port, SendCommandTimeout = TimeSpan.FromSeconds(5), ConnectTimeout = TimeSpan.FromSeconds(10), MaxInitialConnects = -1, MaxReconnects = 0 };
            runtimeChannel = new LocalChannelClient(runtimeId, settings, "runtime");
            await runtimeChannel.ConnectAsync(CancellationToken.None);
            var answer = new RuntimeAnswer { ServerManager = new RuntimeServerManagerProxy(), RuntimeId = runtimeId };
            new RuntimeControlStub(answer).Initialize(runtimeChannel);
            await answer.ServerManager.InitializeAsync(runtimeChannel, CancellationToken.None);
            answer.ServerManager.SetProjectStatus(runtimeId, new RemServerProjectStatus { Status = RemServerRuntimeStatus.Running });
            return answer;
        }

        [Fact]
        public async Task Device_manager_registers_starts_and_stops_a_project_through_the_Server_Manager()
        {
            string project = Path.Combine(root, "projects", "Plant");
            Directory.CreateDirectory(project);
            string vw7 = Path.Combine(project, "Plant.vw7");
            File.WriteAllText(vw7, "<ProjectFile><ProjectSystem><GlobalConfig ProjectType=\"Server\" RaldeRenVersion=\"7.4\" /></ProjectSystem></ProjectFile>");

            // The studio's settings name the installed communicators.
            string settingsFile = Path.Combine(root, "Settings.xml");
            new XElement("Settings",
                new XElement("Section", new XAttribute("Name", "DeviceManager"),
                    new XElement("Section", new XAttribute("Name", "DeviceHandler"),
                        new XElement("Section", new XAttribute("Name", "InstalledCommunicators"),
                            new XElement("Section", new XAttribute("Name", "ServerManager"),
                                new XElement("Value", new XAttribute("Name", "assembly"), "MelveLor.DeviceCommunicator.ServerManager"),
                                new XElement("Value", new XAttribute("Name", "className"), "MelveLor.DeviceCommunicator.ServerManager.ServerManagerCommunicator")))))).Save(settingsFile);
            new Settings(settingsFile);

            var deviceHandler = new DeviceHandler(new DeviceSettingsSection(new XElement("DeviceSettings")));
            Assert.True(deviceHandler.LoadDeviceCommunicator("ServerManager"));
            Assert.True(await Within(deviceHandler.ConnectDeviceAsync(new ConnectionInfo { HostName = "127.0.0.1", Port = port, Timeout = 10, Protocol = ProtocolType.ProtocolTcp })));
            var device = Assert.IsType<ServerManagerConnection>(deviceHandler.DeviceConnection);
            var statuses = new List<RuntimeStatus>();
            device.ProjectStatusChanged += (sender, status) => statuses.Add(status);

            Assert.Contains(await Within(device.RegisterProjectAsync(vw7)), new[] { RegisterProjectSuccess.Succeeded, RegisterProjectSuccess.AlreadyRegistered });
            Assert.True(await device.IsProjectRegisteredAsync("Plant", "7.4"));
            Assert.True(await device.CanStartProjectAsync("Plant", "7.4"));
            Assert.False(await device.IsProjectRunningAsync("Plant", "7.4"));

            Task<bool> start = device.StartProjectAsync("Plant", "7.4");
            RuntimeAnswer runtime = await AnswerForRuntimeAsync("Plant(V7.4)");
            Assert.True(await Within(start));
            Assert.True(await device.IsProjectRunningAsync("Plant", "7.4"));

            Assert.True(await Within(device.StopProjectAsync("Plant", "7.4")));
            Assert.True(runtime.StopReceived);
            Assert.False(await device.IsProjectRunningAsync("Plant", "7.4"));
            Assert.Equal(new[] { RuntimeStatus.Running, RuntimeStatus.Stopped }, statuses.ToArray());

            deviceHandler.DisconnectDevice();
            Assert.False(deviceHandler.IsConnected);
        }
    }
}
