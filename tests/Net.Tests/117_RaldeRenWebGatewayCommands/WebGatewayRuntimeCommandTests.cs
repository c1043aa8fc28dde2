using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Runtime.InteropServices;
using System.Text;
using RaldeRen.RuntimeManagement;
using RaldeRen.ServerManager.Controlling;
using Xunit;
using Pfm = RaldeRen.ProjectFileModel;

namespace Net.Tests.WebGateway
{
    /// <summary>
    /// A project command answered for a running runtime: the Server Manager (032) runs the project's runtime
    /// host (108); the gateway console (066 on 067, command layer 117 of version 7.3) reaches the same Server
    /// Manager; a web client starts the project (QRunProject) and reads a variable (QGetValues).
    /// </summary>
    public class WebGatewayRuntimeCommandTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "gw117-" + Guid.NewGuid().ToString("N"));
        private readonly int port = FreePort();
        private readonly List<Process> started = new List<Process>();

        public void Dispose()
        {
            foreach (var pid in RuntimeProcesses())
            {
                try { Process.GetProcessById(pid).Kill(true); } catch (ArgumentException) { } catch (InvalidOperationException) { }
            }
            foreach (var process in started)
            {
                try { if (!process.HasExited) process.Kill(true); } catch (InvalidOperationException) { }
            }
            try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        // Not run yet: the runtime does not enter the project, so the command layer's QRunProject is answered
        // ErrorOnStarting (see README, issue 12, runtime start).
        [Fact(Skip = "the runtime does not enter the project yet; see README, issue 12, runtime start")]
        public async Task VariableOfARunningProjectIsReadThroughTheGateway()
        {
            // Runtime host, Server Manager and gateway, each beside its settings file naming the Server Manager's
            // local channel port (the runtime client in the gateway reads it from the gateway's settings).
            string runtime = Copy("108_RaldeRen", "runtime", "SybeRen.Server.dll.config", ("CommunicationSettings.LocalTcpPort", port.ToString()));
            string app = Copy("032_RaldeRenServerManager", "app", "SybeRen.Server.Manager.dll.config",
                ("CommonDataDirectory", Path.Combine(root, "data")), ("CommonLoggingDirectory", Path.Combine(root, "log")),
                ("LicenseDirectory", Path.Combine(root, "license")), ("RuntimeDirectory", runtime),
                ("Communication.Port", port.ToString()), ("Communication.TcpEnabled", "false"), ("Communication.SslEnabled", "false"),
                ("CommunicationSettings.LocalTcpPort", port.ToString()));
            string gateway = Copy("066_part", "gateway", "SybeRen.WebGateway.Console.dll.config", ("CommunicationSettings.LocalTcpPort", port.ToString()));

            // A project with an internal variable, registered for autostart.
            string project = Path.Combine(root, "projects", "Plant");
            Directory.CreateDirectory(project);
            var projectFile = new Pfm.ProjectFile(new Pfm.ProjectFileFactoryXaml(), Path.Combine(project, "Plant.vw7"));
            var projectSystem = new Pfm.ProjectSystem { ServerConfig = new Pfm.ServerConfig(), ClientConfig = new Pfm.ClientConfig() };
            projectSystem.GlobalConfig.Lcid = 1033;
            projectSystem.GlobalConfig.RaldeRenVersion = "7.3";
            projectSystem.GlobalConfig.ProjectType = "Server";
            projectFile.Systems.Add(projectSystem);
            var languages = new Pfm.LanguageSystem();
            languages.Languages.Add(new Pfm.Language { Name = "English", Lcid = 1033 });
            projectFile.Systems.Add(languages);
            var variables = new Pfm.VariableSystem();
            variables.VariableGroups.Add(new Pfm.VariableGroup { Name = "Default", ActivationMode = Pfm.VariableGroupActivationMode.Always });
            var channel = new Pfm.Channel { Name = "Internal", ChannelType = Pfm.ChannelType.Intern };
            variables.Channels.Add(channel);
            channel.Variables.Add("Level", new Pfm.Variable { Name = "Level", DataType = Pfm.VariableDataType.Int32, GroupName = "Default" });
            projectFile.Systems.Add(variables);
            projectFile.Save();

            var settings = new ServerManagerSettings { CommonDataDirectory = Path.Combine(root, "data"), LicenseDirectory = Path.Combine(root, "license"), RuntimeDirectory = runtime };
            settings.Communication.Port = FreePort();
            settings.Communication.TcpEnabled = false;
            settings.Communication.SslEnabled = false;
            var registration = new ServerProjectManager(settings, null);
            registration.Create();
            registration.Initialize();
            registration.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Plant", RuntimeVersion = "7.3", ProjectDirectory = project, AutostartEnabled = true });
            registration.Exit();

            Start(Path.Combine(app, "SybeRen.Server.Manager.dll"), "/mode=console", "/autostart");
            var watch = Stopwatch.StartNew();
            var status = RuntimeStatus.Undefined;
            var control = new ServerManagerControl();
            while (watch.Elapsed < TimeSpan.FromSeconds(20) && status != RuntimeStatus.Running)
            {
                await Task.Delay(500);
                try
                {
                    if (!control.IsConnected)
                        await control.ConnectAsync("127.0.0.1", port);
                    status = (await (await control.GetRegisteredProjectAsync("Plant", "7.3")).GetRuntimeControlAsync()).Status;
                }
                catch (Exception) { } // the Server Manager may not listen yet
            }
            Assert.Equal(RuntimeStatus.Running, status);
            await control.DisconnectAsync();

            int wsPort = FreePort();
            Start(Path.Combine(gateway, "SybeRen.WebGateway.Console.dll"), "/port=" + wsPort, "/servermanagerport=" + port, "/LocalIp=127.0.0.1");
            using var ws = await ConnectAsync(wsPort);
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));

            await SendAsync(ws, "QRunProject", "{\"RequestID\":\"1\",\"ProjectName\":\"Plant\",\"RuntimeVersion\":\"7.3\",\"Timeout\":15}");
            string run = await ReceiveAsync(ws, "RRunProject", cts.Token);
            Assert.True(run.Contains("\\\"Succeeded\\\":true"), run);

            await SendAsync(ws, "QGetValues", "{\"RequestID\":\"2\",\"ItemList\":[\"Level\"]}");
            string values = await ReceiveAsync(ws, "RGetValues", cts.Token);
            Assert.Contains("\\\"Name\\\":\\\"Level\\\"", values);
            Assert.Contains("\\\"Value\\\":0", values);
        }

        private void Start(string dll, params string[] args)
        {
            var startInfo = new ProcessStartInfo("dotnet") { WorkingDirectory = root, RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(dll);
            foreach (var arg in args)
                startInfo.ArgumentList.Add(arg);
            var process = Process.Start(startInfo)!;
            started.Add(process);
            process.OutputDataReceived += (_, _) => { };
            process.ErrorDataReceived += (_, _) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        private string Copy(string part, string name, string configFile, params (string key, string value)[] entries)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Embedded.sln")))
                dir = dir.Parent;
            string from = Path.Combine(dir!.FullName, part, "bin", new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name, "net10.0");
            string to = Path.Combine(root, name);
            foreach (var file in Directory.EnumerateFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                File.Copy(file, target);
            }
            File.WriteAllText(Path.Combine(to, configFile), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <appSettings>\n" +
                string.Concat(entries.Select(e => $"    <add key=\"{e.key}\" value=\"{e.value}\" />\n")) + "  </appSettings>\n</configuration>\n");
            return to;
        }

        private int[] RuntimeProcesses()
        {
            var found = new List<int>();
            foreach (var dir in Directory.EnumerateDirectories("/proc"))
            {
                if (!int.TryParse(Path.GetFileName(dir), out int pid))
                    continue;
                try
                {
                    if (File.ReadAllText(Path.Combine(dir, "cmdline")).Replace('\0', ' ').Contains(Path.Combine(root, "runtime", "SybeRen.Server")))
                        found.Add(pid);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return found.ToArray();
        }

        private static Task SendAsync(ClientWebSocket ws, string cmd, string val) =>
            ws.SendAsync(Encoding.UTF8.GetBytes("{\"cmd\":\"" + cmd + "\",\"val\":" + System.Text.Json.JsonSerializer.Serialize(val) + "}"),
                WebSocketMessageType.Text, true, CancellationToken.None);

        private static async Task<string> ReceiveAsync(ClientWebSocket ws, string cmd, CancellationToken ct)
        {
            // Pings and runtime status notices may come first.
            while (true)
            {
                var buffer = new byte[4096];
                var message = new List<byte>();
                WebSocketReceiveResult result;
                do
                {
                    result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), ct);
                    message.AddRange(buffer.Take(result.Count));
                }
                while (!result.EndOfMessage);
                string text = Encoding.UTF8.GetString(message.ToArray());
                if (text.Contains("\"cmd\":\"" + cmd + "\""))
                    return text;
            }
        }

        private static async Task<ClientWebSocket> ConnectAsync(int port)
        {
            for (var attempt = 0; ; attempt++)
            {
                var ws = new ClientWebSocket();
                try
                {
                    await ws.ConnectAsync(new Uri($"ws://127.0.0.1:{port}/"), CancellationToken.None);
                    return ws;
                }
                catch (WebSocketException) when (attempt < 100)
                {
                    ws.Dispose();
                    await Task.Delay(200);
                }
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int free = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return free;
        }
    }
}
