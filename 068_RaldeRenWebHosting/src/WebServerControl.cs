/*
 * Links a web host process to a local communication channel and exposes it there through control
 * stubs. When a non-empty Guid is supplied, it also reports Started, FullyClosed and Unloaded
 * statuses to a server manager proxy. StartAsync connects, attaches the Disconnected handler and
 * initializes the stubs before tracing is set up. StopAsync and Dispose then report the later
 * statuses and tear everything down. A lost connection or a remote stop request ends the host
 * through StopApplication.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.Communication.TransportChannels;
using RaldeRen.Diagnostics;
using RaldeRen.RuntimeManagement;
using Microsoft.Extensions.Hosting;

namespace RaldeRen.WebHosting
{
    public class WebServerControl : IHostedService, IWebHostControl, IRuntimeControlExecution, IDisposable
    {
        private readonly IWebHostParameters parameters;
        private readonly IHostApplicationLifetime applicationLifetime;
        /// <summary>
        /// Derived from parameters.Guid in the constructor. It gates the runtime-control stub setup
        /// and every status report.
        /// </summary>
        private readonly bool controlledByServerManager;
        private readonly INetCommandClient webHostControlStub;
        private readonly LocalChannelClient channelClient;
        private readonly RuntimeControlStub runtimeControlStub;
        private readonly RuntimeServerManagerProxy runtimeServerManager;
        /// <summary>
        /// Stays null until StartAsync reaches tracing setup, so StopAsync and InitiateStopBy use
        /// null-conditional calls on it.
        /// </summary>
        private DebugTraceSource<WebServerTraceGroups> traceSource;

        /// <summary>
        /// One initial connect means a start without a Server Manager fails; zero MaxReconnects
        /// mean a lost connection is not re-established; the Disconnected handler ends the process instead.
        /// </summary>
        private static readonly CommunicationSettings communicationSettings = new CommunicationSettings
        {
            SendCommandTimeout = TimeSpan.FromSeconds(5),
            ConnectTimeout = TimeSpan.FromSeconds(10),
            MaxInitialConnects = 1,
            MaxReconnects = 0,
            LocalTcpPort = CommunicationSettings.Default.LocalTcpPort,
            UseNamedPipes = CommunicationSettings.Default.UseNamedPipes
        };

        public WebServerControl(IWebHostParameters parameters, IHostApplicationLifetime applicationLifetime)
        {
            this.parameters = parameters;
            this.applicationLifetime = applicationLifetime;

            // Example: an entry assembly named MyApp on port 5000 gives "MyApp (5000)". The
            // channel client and DebugTrace both receive this name.
            this.Name = $"{ProcessName} ({parameters.Port})";

            this.channelClient = new LocalChannelClient(parameters.Guid, communicationSettings, this.Name);
            // The port, converted to text, is passed to the stub builder along with this instance.
            this.webHostControlStub =  StubBuilder.CreateStub<IWebHostControl>(this, parameters.Port.ToString());
            this.runtimeControlStub = new RuntimeControlStub(this);
            this.runtimeServerManager = new RuntimeServerManagerProxy();

            this.controlledByServerManager = this.parameters.Guid != Guid.Empty;
        }

        public string Name { get; }

        /// <summary>
        /// Falls back to "WebServer" when there is no entry assembly or its name is null.
        /// </summary>
        private static string ProcessName => Assembly.GetEntryAssembly()?.GetName().Name ?? "WebServer";


        //
        // Hosted Service
        //

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            // The handler is attached only after a successful connect. Because the settings allow
            // one initial connect, a failed start throws out of StartAsync without wiring
            // anything.
            await this.channelClient.ConnectAsync(cancellationToken).ConfigureAwait(false);
            this.channelClient.Disconnected += this.ChannelClient_Disconnected;
            this.webHostControlStub.Initialize(this.channelClient);
            if (this.controlledByServerManager)
            {
                this.runtimeControlStub.Initialize(this.channelClient);
                // The proxy is initialized over the connected channel before the first
                // SetProjectStatus call uses it.
                await this.runtimeServerManager.InitializeAsync(this.channelClient, cancellationToken);
                this.runtimeServerManager.SetProjectStatus(this.channelClient.ClientInfo.Id, new RemServerProjectStatus { Clients = 0, Status = RemServerRuntimeStatus.Started });
            }
            // Tracing is set up last because DebugTrace is handed the already connected channel
            // client.
            DebugTrace.Initialize(this.Name, this.channelClient);
            this.traceSource = new DebugTraceSource<WebServerTraceGroups>(nameof(WebServerControl), DebugTraceLevel.TraceMeasurement);
            this.traceSource.TraceInformation("Web application started. Listening on port:" + parameters.Port);
        }
  
       public Task StopAsync(CancellationToken cancellationToken)
        {
            // traceSource is still null here if StartAsync threw before creating it.
            this.traceSource?.TraceInformation("Web application stopped.");
            if (this.controlledByServerManager)
            {
                this.runtimeServerManager?.SetProjectStatus(this.channelClient.ClientInfo.Id, new RemServerProjectStatus { Clients = 0, Status = RemServerRuntimeStatus.FullyClosed });
            }
            return Task.CompletedTask;
        }

        private void ChannelClient_Disconnected(object sender, TransportConnectionStateChangedEventArgs e)
        {
            this.Shutdown();
        }

        /// <summary>
        /// StopApplication only requests shutdown; the host then calls StopAsync and disposes
        /// services.
        /// </summary>
        public void Shutdown() => this.applicationLifetime.StopApplication();


        // 
        // IDisposable
        // 

        public void Dispose()
        {
            try
            {
                // Unsubscribing first means the Disconnect call below cannot send a second
                // shutdown request through the handler.
                this.channelClient.Disconnected -= this.ChannelClient_Disconnected;
                if (this.controlledByServerManager)
                {
                    this.runtimeServerManager.SetProjectStatus(this.channelClient.ClientInfo.Id, new RemServerProjectStatus { Clients = 0, Status = RemServerRuntimeStatus.Unloaded });
                }
                // These exits run whether or not a server manager controls the process. Any
                // exception here is swallowed so that Disconnect still runs.
                this.runtimeServerManager.Exit();
                this.webHostControlStub.Exit();
                this.runtimeControlStub.Exit();
            }
            catch (Exception) { /* ignore errors */ }
            // Sits outside the try block, so the channel is disconnected even when a status report
            // or stub exit fails.
            this.channelClient.Disconnect();
        }


        //
        // IRuntimeControlExecution
        //

        bool IRuntimeControlExecution.InitiateStartBy(ClientInfo client, ProjectShutdownMode mode) => true; // ignored

        /// <summary>
        /// A remote stop request; forceShutdown is not used. It always returns true after asking
        /// the host to stop.
        /// </summary>
        bool IRuntimeControlExecution.InitiateStopBy(ClientInfo client, bool forceShutdown)
        {
            this.traceSource?.TraceInformation($"Web application stopped by client {client.Alias}({client.Id}).");
            this.Shutdown();
            return true;
        }
    }
}
