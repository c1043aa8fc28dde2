/*
 * Stands in for the Server Manager's side of the local channel and tests that the web server
 * program serves a site folder with no-cache headers. LocalChannelFixture starts a
 * ChannelManagerHost on an in-process endpoint and a loopback TCP port. It then connects its own
 * ChannelClient and puts a trace stub and a runtime-server-manager stub on it. InstallWebServer
 * copies the web server's assemblies to a temp folder with an appsettings.json naming that port,
 * and StartWebServer runs the copy with dotnet. xUnit builds one fixture for the whole collection
 * and disposes it after the collection's last test.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Communication.TransportChannels.Local;
using RaldeRen.Communication.TransportChannels.Tcp;
using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.WebServer
{
    /// <summary>
    /// The Server Manager's side of the local channel that every web server connects to: the hub on a
    /// loopback TCP port, the trace service the web server registers its trace groups with, and the
    /// runtime server manager service a web server started with a guid reports its status to.
    /// </summary>
    public sealed class LocalChannelFixture : IDisposable
    {
        public LocalChannelFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Host = new ChannelManagerHost();
            Host.AddTransportChannelEndpoint(new ChannelManagerTransportLocalEndpoint());
            // The ServerClient below connects through the in-process local transport; the web
            // server process reaches the host through this TCP endpoint instead.
            Host.AddTransportChannelEndpoint(new ChannelManagerTransportTcpEndpoint(IPAddress.Loopback, Port));
            Host.Start();
            ServerClient = new ChannelClient(new ChannelManagerTransportFactoryLocal(), Guid.NewGuid(), false, "server", false, null);
            // The constructor blocks on the connect, with a token that is cancelled after 30
            // seconds.
            ServerClient.ConnectAsync(new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token).GetAwaiter().GetResult();
            TraceStub = new TraceServiceStub();
            TraceStub.Initialize(ServerClient);
            // RuntimeServerManager is an auto-property initializer, which runs before the
            // constructor body, so the StatusRecorder already exists when it is handed to the stub
            // here.
            RuntimeServerManagerStub = new AsyncNetCommandServiceServer<ServerProjectManagerNetCommandSerializer, IRuntimeServerManager, ServerProjectManagerCommand>(RuntimeServerManager);
            RuntimeServerManagerStub.Initialize(ServerClient);
        }

        /// <summary>
        /// The web server's build output (README: 118_WebServer/bin/...), copied beside a settings file
        /// that points its local channel at the given port.
        /// </summary>
        internal static string InstallWebServer(int port)
        {
            var dir = Directory.CreateTempSubdirectory("webserver").FullName;
            // Directory.GetFiles lists only the top level of the test output folder, so subfolders
            // are not copied.
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory))
            {
                var name = Path.GetFileName(file);
                // Only files named with these three prefixes are copied, e.g.
                // SybeRen.WebServer.dll or RaldeRen.*.dll; the test assemblies and xunit files
                // stay behind.
                if (name.StartsWith("SybeRen.WebServer") || name.StartsWith("RaldeRen.") || name.StartsWith("System."))
                    File.Copy(file, Path.Combine(dir, name));
            }
            // The port is the only setting written, e.g. 50123 gives { "CommunicationSettings": {
            // "LocalTcpPort": 50123 } }.
            File.WriteAllText(Path.Combine(dir, "appsettings.json"), "{ \"CommunicationSettings\": { \"LocalTcpPort\": " + port + " } }");
            return dir;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Starts the web server program as the Server Manager does, with the given arguments.</summary>
        public Process StartWebServer(params string[] args)
        {
            var startInfo = new ProcessStartInfo("dotnet") { RedirectStandardError = true, RedirectStandardOutput = true };
            // Each call installs a fresh copy in a new temp folder, pointed at this fixture's
            // Port.
            startInfo.ArgumentList.Add(Path.Combine(InstallWebServer(Port), "SybeRen.WebServer.dll"));
            foreach (var arg in args)
                startInfo.ArgumentList.Add(arg);
            return Process.Start(startInfo);
        }

        public static async Task<HttpResponseMessage> GetWhenUp(HttpClient client, string path)
        {
            // Up to 100 failed requests (i = 0 to 99) are caught, each followed by a 100 ms wait,
            // which is about 10 seconds. The failure at i = 100 is not caught and propagates.
            for (var i = 0; ; i++)
            {
                try
                {
                    return await client.GetAsync(path);
                }
                catch (HttpRequestException) when (i < 100)
                {
                    await Task.Delay(100);
                }
            }
        }

        public int Port { get; }
        public ChannelManagerHost Host { get; }
        public ChannelClient ServerClient { get; }
        public TraceServiceStub TraceStub { get; }
        public StatusRecorder RuntimeServerManager { get; } = new StatusRecorder();
        public INetCommandClient RuntimeServerManagerStub { get; }

        public void Dispose()
        {
            // Teardown runs in the reverse order of the constructor: the services exit first, then
            // the client disconnects, and the host stops last.
            RuntimeServerManagerStub.Exit();
            TraceStub.Exit();
            ServerClient.Disconnect();
            Host.Stop();
        }

        /// <summary>The Server Manager's record of the status each runtime reports.</summary>
        public class StatusRecorder : IRuntimeServerManager
        {
            public ConcurrentQueue<(Guid RuntimeId, RemServerRuntimeStatus Status)> Reports { get; } = new();
            /// <summary>
            /// Only status reports are recorded, keeping the runtime id and the Status field of the
            /// report; every other member throws NotSupportedException.
            /// </summary>
            public void SetProjectStatus(Guid runtimeId, RemServerProjectStatus status) => Reports.Enqueue((runtimeId, status.Status));
            public Guid AttachSingleProject(RemClientInformation clientInformation, string projectDirectory) => throw new NotSupportedException();
            public void DetachSingleProject(Guid runtimeId, RemClientInformation clientInformation) => throw new NotSupportedException();
            public RemServerProjectInfo GetServerProjectInfo(Guid runtimeId) => throw new NotSupportedException();
            public void SetRuntimeHandling(Guid runtimeId, RemServerManagerRuntimeHandling runtimeHandling) => throw new NotSupportedException();
        }

        /// <summary>Takes the trace registrations and trace lines of the connected applications.</summary>
        public class TraceServiceStub : NetCommandServiceServer<DebugTraceNetCommandSerializer, IDebugTrace, DebugTraceCommand>
        {
            public TraceServiceStub() : base(null) { }

            protected override bool Trace => false;

            protected override INetCommand OnFunctionReceived(ClientInfo client, NetCommandBase<DebugTraceCommand> receivedCommand)
            {
                // A function call with any command other than None is answered with an empty void
                // response and never handled further; None falls through to the base class.
                if (receivedCommand is INetCommandGeneric netCommand && receivedCommand.Header.Command != DebugTraceCommand.None)
                    return netCommand.CreateVoidResponse();
                return base.OnFunctionReceived(client, receivedCommand);
            }

            /// <summary>
            /// Event commands are dropped without being handled.
            /// </summary>
            protected override void OnEventCommandReceived(ClientInfo client, NetCommandBase<DebugTraceCommand> receivedCommand)
            {
            }
        }
    }

    /// <summary>
    /// DisableParallelization keeps this collection's tests from running alongside other
    /// collections.
    /// </summary>
    [CollectionDefinition("Web server local channel", DisableParallelization = true)]
    public class LocalChannelCollection : ICollectionFixture<LocalChannelFixture>
    {
    }

    [Collection("Web server local channel")]
    public class WebServerTests
    {
        private readonly LocalChannelFixture channel;

        public WebServerTests(LocalChannelFixture channel) => this.channel = channel;

        [Fact]
        public async Task ServesIndexPageAndFilesWithNoCacheHeaders()
        {
            var site = Directory.CreateTempSubdirectory("site").FullName;
            File.WriteAllText(Path.Combine(site, "index.html"), "<html>index page</html>");
            File.WriteAllText(Path.Combine(site, "a.txt"), "file one");
            File.WriteAllText(Path.Combine(site, "b.txt"), "file two");
            var port = LocalChannelFixture.FreePort();

            // The server runs with this fixture's channel port; /disablecache is the switch whose
            // headers are checked below.
            using var process = channel.StartWebServer("/directory:" + site, "/port:" + port, "/disablecache");
            try
            {
                using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
                // The request for "/" must return the content of index.html.
                var index = await LocalChannelFixture.GetWhenUp(client, "/");
                Assert.Equal("<html>index page</html>", await index.Content.ReadAsStringAsync());
                Assert.True(index.Headers.CacheControl.NoCache);
                Assert.True(index.Headers.CacheControl.NoStore);
                // An Expires value in the past marks the response as stale at once.
                Assert.True(index.Content.Headers.Expires < DateTimeOffset.Now);

                Assert.Equal("file two", await client.GetStringAsync("/b.txt"));
            }
            finally
            {
                // The server keeps running until it is killed, so the finally block stops it even
                // when an assertion fails.
                if (!process.HasExited)
                    process.Kill();
            }
        }
    }
}
