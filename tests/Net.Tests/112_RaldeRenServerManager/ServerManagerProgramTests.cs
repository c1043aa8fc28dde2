/*
 * These tests copy the built Server Manager into a fresh temp folder, write its settings file, and
 * run it through dotnet in console mode. Each test then checks one behaviour: the loopback
 * listener, the web gateway and web server children, autostart and client projects, and the
 * services manager, driving it through the control SDK where needed. Readiness is judged by a TCP
 * connect on the configured port. The test stops the program with SIGTERM and expects exit code 0.
 * Child processes are found by scanning /proc for the program's pid as parent. The shared process
 * field is set only by Start, so Stop and ChildProcessesWith must come after it.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using RaldeRen.Communication;
using RaldeRen.NetCommands.Extensions;
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;
using RaldeRen.ServerManager.Controlling;
using Xunit;
using static Net.Tests.RuntimeHost.RuntimeHostStartTests;

namespace Net.Tests.ServerManagerProgram
{
    /// <summary>
    /// Starts the built Server Manager program (032 on 112) in console mode on a free loopback port,
    /// with its settings file pointing at folders of a test folder, and stops it with SIGTERM (as the service stop; a shell leaves SIGINT ignored in background jobs).
    /// </summary>
    public class ServerManagerProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test case, so every test gets its own folder, copy
        /// of the program and port.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "sm112-" + Guid.NewGuid().ToString("N"));
        private readonly string app;
        /// <summary>
        /// The one port serves both Communication.Port and CommunicationSettings.LocalTcpPort, so
        /// SDK clients and spawned web servers or gateways reach the same listener.
        /// </summary>
        private readonly int port = FreePort();
        /// <summary>
        /// Null until Start; Stop and ChildProcessesWith dereference it with the null-forgiving
        /// operator.
        /// </summary>
        private Process? process;

        public ServerManagerProgramTests()
        {
            Directory.CreateDirectory(root);
            app = Path.Combine(root, "app");
            // The settings file is written into this copy, so the shared build output is never
            // changed.
            CopyDirectory(BinDirectory("032_RaldeRenServerManager"), app);
            // Data, log, license, web server and web services folders live under the test folder.
            // The runtime and gateway folders point at built binaries in place. TCP and SSL are
            // off, leaving only the local channel port.
            File.WriteAllText(Path.Combine(app, "SybeRen.Server.Manager.dll.config"),
                $"""
                <?xml version="1.0" encoding="utf-8"?>
                <configuration>
                  <appSettings>
                    <add key="CommonDataDirectory" value="{Path.Combine(root, "data")}" />
                    <add key="CommonLoggingDirectory" value="{Path.Combine(root, "log")}" />
                    <add key="LicenseDirectory" value="{Path.Combine(root, "license")}" />
                    <add key="RuntimeDirectory" value="{BinDirectory(Path.Combine("stubs", "ProjectServer"))}" />
                    <add key="WebGatewayServerDirectory" value="{BinDirectory("066_part")}" />
                    <add key="WebServerDirectory" value="{Path.Combine(root, "webserver")}" />
                    <add key="WebServicesDirectory" value="{Path.Combine(root, "webservices")}" />
                    <add key="Communication.Port" value="{port}" />
                    <add key="Communication.TcpEnabled" value="false" />
                    <add key="Communication.SslEnabled" value="false" />
                    <add key="CommunicationSettings.LocalTcpPort" value="{port}" />
                  </appSettings>
                </configuration>
                """);
        }

        public void Dispose()
        {
            // Matches only a started process that is still running. Kill(true) ends the whole
            // tree, including gateway, web server or runtime children a failed test left behind.
            if (process is { HasExited: false })
            {
                process.Kill(true);
            }

            // Delete errors are ignored, since files may still be held while killed children exit.
            try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        /// <summary>
        /// Process offers no way to send SIGTERM, so the libc call is used; like the /proc scan,
        /// this ties the tests to Linux.
        /// </summary>
        [DllImport("libc", SetLastError = true)]
        private static extern int kill(int pid, int sig);

        private void Start(params string[] arguments)
        {
            // Both streams are redirected and drained below by empty handlers, so a full pipe
            // cannot block the program while nothing reads its output.
            var startInfo = new ProcessStartInfo("dotnet") { WorkingDirectory = root, RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(Path.Combine(app, "SybeRen.Server.Manager.dll"));
            startInfo.ArgumentList.Add("/mode=console");
            foreach (var argument in arguments)
                startInfo.ArgumentList.Add(argument);
            process = Process.Start(startInfo)!;
            process.ErrorDataReceived += (_, _) => { };
            process.BeginErrorReadLine();
            process.OutputDataReceived += (_, _) => { };
            process.BeginOutputReadLine();
            // Fails the test if no connection to the loopback port succeeds within 30 seconds.
            Assert.True(WaitFor(() => CanConnect(port), TimeSpan.FromSeconds(30)), "The Server Manager does not listen on 127.0.0.1:" + port);
        }

        private int Stop()
        {
            // kill returns 0 when the signal was delivered; 15 is SIGTERM.
            Assert.Equal(0, kill(process!.Id, 15)); // SIGTERM
            // Callers assert the returned exit code is 0, meaning the program shut down on its own
            // rather than being killed.
            Assert.True(process.WaitForExit(TimeSpan.FromSeconds(40)), "The Server Manager did not stop on SIGTERM");
            return process.ExitCode;
        }

        /// <summary>
        /// A refused connection throws SocketException and yields false; a successful client is
        /// disposed at once, so no session stays open.
        /// </summary>
        private static bool CanConnect(int port)
        {
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary> Child processes of the Server Manager whose command line holds all the given parts (Linux /proc). </summary>
        private int[] ChildProcessesWith(params string[] parts)
        {
            // Only direct children match, because the parent pid must equal the Server Manager's
            // own pid.
            var found = new List<int>();
            foreach (var dir in Directory.EnumerateDirectories("/proc"))
            {
                // Skips /proc entries that are not process directories, such as self-describing
                // files and folders with non-numeric names.
                if (!int.TryParse(Path.GetFileName(dir), out int pid))
                    continue;
                try
                {
                    // cmdline holds the arguments separated by NUL bytes; turning them into spaces
                    // lets each part match with Contains.
                    string commandLine = File.ReadAllText(Path.Combine(dir, "cmdline")).Replace('\0', ' ');
                    string stat = File.ReadAllText(Path.Combine(dir, "stat"));
                    // The command name in stat is in parentheses and may hold spaces, so parsing
                    // starts after the last ')'. For "812 (dotnet) S 400 812", skipping ") "
                    // leaves "S 400 812"; field 1 is the parent pid, 400.
                    int parent = int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
                    if (parent == process!.Id && parts.All(commandLine.Contains))
                        found.Add(pid);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            // A process that exits between listing and reading raises IOException and is skipped.
            return found.ToArray();
        }

        [Fact]
        public void Listens_on_loopback_and_stops_cleanly_on_sigterm()
        {
            Start();
            Assert.Equal(0, Stop());
            // After a clean stop the port must no longer accept connections.
            Assert.False(CanConnect(port));
        }

        [Fact]
        public void Starts_the_web_gateway_when_asked_and_ends_it_on_stop()
        {
            // With this flag the program starts one gateway child whose command line carries the
            // Server Manager's port.
            Start("/startwebgateway");
            Assert.True(WaitFor(() => ChildProcessesWith("SybeRen.WebGateway.Console", "/servermanagerport=" + port).Length == 1, TimeSpan.FromSeconds(30)),
                "The web gateway was not started with the Server Manager's port");
            Assert.Equal(0, Stop());
            // The gateway child must be gone within 10 seconds of the program's exit.
            Assert.True(WaitFor(() => ChildProcessesWith("SybeRen.WebGateway.Console", "/servermanagerport=" + port).Length == 0, TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public async Task Hosts_two_web_folders_that_a_client_of_the_control_SDK_asks_for()
        {
            // The web server beside its settings file naming the Server Manager's local channel port.
            string web = Path.Combine(root, "webserver");
            // Copied into the folder that WebServerDirectory names in the settings, so the program
            // can start web servers from there.
            CopyDirectory(BinDirectory("118_WebServer"), web);
            File.WriteAllText(Path.Combine(web, "appsettings.json"), "{ \"CommunicationSettings\": { \"LocalTcpPort\": " + port + " } }");
            Start();
            var control = new RaldeRen.ServerManager.Controlling.ServerManagerControl();
            await control.ConnectAsync("127.0.0.1", port);
            var webServers = await control.GetWebServerControlAsync();

            // Each site's index.html holds its name, so a response body shows which folder its
            // port served.
            var sites = new[] { ("first", FreePort()), ("second", FreePort()) };
            foreach (var (name, webPort) in sites)
            {
                string site = Path.Combine(root, name);
                Directory.CreateDirectory(site);
                File.WriteAllText(Path.Combine(site, "index.html"), name);
                // Each start request names the folder to serve and its own fresh port.
                Assert.True(await webServers.StartWebServerAsync(site, webPort));
            }

            // Both web servers keep their channel to the Server Manager and serve their folder.
            Assert.True(WaitFor(() => ChildProcessesWith("SybeRen.WebServer").Length == 2, TimeSpan.FromSeconds(30)), "The web servers were not started");
            foreach (var (name, webPort) in sites)
            {
                using var client = new System.Net.Http.HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + webPort) };
                Assert.Equal(name, await (await Net.Tests.WebServer.LocalChannelFixture.GetWhenUp(client, "/")).Content.ReadAsStringAsync());
            }
            // The SDK's list of running web servers and the actual child processes must both count
            // two.
            Assert.Equal(2, (await webServers.GetRunningWebServerInfosAsync()).Length);
            Assert.Equal(2, ChildProcessesWith("SybeRen.WebServer").Length);
            await control.DisconnectAsync();
            Assert.Equal(0, Stop());
        }

        // The second case starts the program as the service that runs the projects in the user's session,
        // with no autostart delay cycles (the default): autostart runs at once, without waiting for a desktop.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Starts_the_registered_autostart_project(bool asServiceInTheUserSession)
        {
            // A Server-type project file for runtime version 7.4, whose key appears on the
            // runtime's command line below.
            string project = Path.Combine(root, "projects", "Plant");
            Directory.CreateDirectory(project);
            File.WriteAllText(Path.Combine(project, "Plant.vw7"),
                "<ProjectFile><ProjectSystem><GlobalConfig ProjectType=\"Server\" RaldeRenVersion=\"7.4\" /></ProjectSystem></ProjectFile>");
            // An in-process project manager is given the same data, license and runtime folders as
            // the program's settings, so its registration is stored where the program will read
            // it.
            var settings = new ServerManagerSettings
            {
                CommonDataDirectory = Path.Combine(root, "data"),
                LicenseDirectory = Path.Combine(root, "license"),
                RuntimeDirectory = BinDirectory(Path.Combine("stubs", "ProjectServer")),
            };
            // A separate port for the in-process manager, with TCP and SSL off.
            settings.Communication.Port = FreePort();
            settings.Communication.TcpEnabled = false;
            settings.Communication.SslEnabled = false;
            // Create and Initialize are called before registering, and Exit is called after,
            // before the program starts on the same data folder.
            var registration = new ServerProjectManager(settings, null);
            registration.Create();
            registration.Initialize();
            registration.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Plant", RuntimeVersion = "7.4", ProjectDirectory = project, AutostartEnabled = true });
            if (asServiceInTheUserSession)
            {
                var configuration = registration.GetServerManagerConfiguration();
                // Marks the Server Manager configuration to run projects in the active user
                // session; the program reads this on start.
                configuration.RunInActiveUserSession = true;
                registration.SetServerManagerConfiguration(configuration);
            }
            registration.Exit();

            // The service case adds /start to /autostart.
            Start(asServiceInTheUserSession ? new[] { "/start", "/autostart" } : new[] { "/autostart" });
            // The runtime child must carry the project key with its version and the /autostart
            // flag.
            Assert.True(WaitFor(() => ChildProcessesWith("SybeRen.Server", "/projectkey:Plant(V7.4)", "/autostart").Length == 1, TimeSpan.FromSeconds(30)),
                "The autostart project's runtime was not started");
            Assert.Equal(0, Stop());
        }
    
        [Fact]
        public async Task Starts_the_executable_of_a_registered_client_project()
        {
            string project = Path.Combine(root, "projects", "Viewer");
            Directory.CreateDirectory(project);
            File.WriteAllText(Path.Combine(project, "Viewer.vw7"),
                "<ProjectFile><ProjectSystem><GlobalConfig ProjectType=\"Client\" RaldeRenVersion=\"7.4\" /></ProjectSystem></ProjectFile>");
            // The client application beside its project file (its default name): it notes its start and stays.
            string executable = Path.Combine(project, "Viewer.exe");
            // The script writes the pid of its parent to "started" in its working directory, then
            // replaces itself with sleep so the process stays alive.
            File.WriteAllText(executable, "#!/bin/sh\necho $PPID > started\nexec sleep 30\n");
            // Without the execute bit the program could not launch the script.
            File.SetUnixFileMode(executable, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            Start();
            var control = new ServerManagerControl();
            await control.ConnectAsync("127.0.0.1", port);
            await control.RegisterProjectAsync(Path.Combine(project, "Viewer.vw7"));
            // A second, plain channel named "client" gives the proxy for the client project
            // interface, which the control SDK does not wrap.
            var channel = new TcpChannelClient("127.0.0.1", port, CommunicationSettings.Default, "client");
            await channel.ConnectAsync();
            using var projects = await channel.CreateProxyAsync<IClientProjectManager>();

            // The start then waits for the application to report to the Server Manager, which this one does not.
            _ = projects.Interface.StartProject(new RemClientInformation { ProjectName = "Viewer", Version = "7.4", ClientId = Guid.NewGuid() }, "7.4", "Viewer");
            // The file appears in the project folder, which shows the executable was run with that
            // folder as its working directory.
            Assert.True(WaitFor(() => File.Exists(Path.Combine(project, "started")), TimeSpan.FromSeconds(30)), "The client project's executable was not started");
            // The executable's parent must be the Server Manager itself.
            Assert.Equal(process!.Id.ToString(), File.ReadAllText(Path.Combine(project, "started")).Trim());
            await control.DisconnectAsync();
            Assert.Equal(0, Stop());
        }

        [Fact]
        public async Task Serves_the_status_and_configuration_of_its_service_servers()
        {
            Directory.CreateDirectory(Path.Combine(root, "webservices"));
            // Gives the web services server a settings file with one value set, so the later
            // configuration read has known content.
            File.WriteAllText(Path.Combine(root, "webservices", "appsettings.json"), "{ \"WebUiStaticFileOptions\": { \"MatchUrl\": \"/webui\" } }");
            Start("/startwebgateway");
            Assert.True(WaitFor(() => ChildProcessesWith("SybeRen.WebGateway.Console").Length == 1, TimeSpan.FromSeconds(30)), "The web gateway was not started");
            var control = new ServerManagerControl();
            await control.ConnectAsync("127.0.0.1", port);
            var services = await control.GetServicesManagerAsync();
            var changes = new List<string>();
            // Events can arrive on other threads, so the list is locked for each add and for the
            // later check.
            services.StatusChanged += (_, e) => { lock (changes) changes.Add($"{e.ServiceName} autostart {e.AutostartEnabled}"); };
            services.ConfigurationChanged += (_, e) => { lock (changes) changes.Add($"{e.ServiceName} {e.Json}"); };

            var status = (await services.GetAvailableServicesStatus()).ToDictionary(s => s.ServiceName);
            // A gateway started by the flag reports Running, with autostart forced.
            Assert.Equal((ProcessStatus.Running, true), (status["SybeRen.WebGateway.Console"].Status, status["SybeRen.WebGateway.Console"].AutostartForced));
            Assert.Equal((ProcessStatus.Unknown, false), (status["SybeRen.OpcUa.Console"].Status, status["SybeRen.OpcUa.Console"].AutostartEnabled));
            // The read returns the whole options section, with unset keys such as CacheEnabled
            // shown as null.
            Assert.Equal("""{"WebUiStaticFileOptions":{"MatchUrl":"/webui","CacheEnabled":null}}""", await services.GetConfigurationAsync("SybeRen.Web.Services.Console"));

            Assert.True(await services.SetConfigurationAsync("SybeRen.Web.Services.Console", "WebUiStaticFileOptions:CacheEnabled", false));
            Assert.True(await services.SetAutostartEnabledAsync("SybeRen.WebGateway.Console", true));
            Assert.True((await services.GetAvailableServicesStatus()).Single(s => s.ServiceName == "SybeRen.WebGateway.Console").AutostartEnabled);
            string[] expected = { """SybeRen.Web.Services.Console {"WebUiStaticFileOptions":{"MatchUrl":"/webui","CacheEnabled":false}}""", "SybeRen.WebGateway.Console autostart True" };
            // Both changes must be reported by events within 10 seconds; on failure the message
            // lists what did arrive.
            Assert.True(WaitFor(() => { lock (changes) return expected.All(changes.Contains); }, TimeSpan.FromSeconds(10)), "The services manager's events did not come: " + string.Join("; ", changes));
            await control.DisconnectAsync();
            Assert.Equal(0, Stop());
        }
    }
}
