/*
 * A background service that, once the host has started, connects to the Server Manager over a
 * local channel, wires proxies and a control stub into the shared WebGatewayService and starts it
 * in server mode. It then waits until the channel disconnects or the host cancels. On every exit
 * path it runs a one-time shutdown that disconnects with a bounded wait and stops the application.
 * Configuration changes from the Server Manager are written into the dynamic provider, which
 * reloads the communication timeout option.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.Communication.TransportChannels;
using RaldeRen.Diagnostics;
using RaldeRen.RuntimeManagement;
using RaldeRen.WebGateway.Diagnostics;
using RaldeRen.WebGateway.Services;


namespace RaldeRen.WebGateway.AspNetCore
{
    class HostedWebGatewayServerService : BackgroundService
    {
        #region construction

        public HostedWebGatewayServerService(
            WebGatewayService webGatewayService,
            IOptions<WebGatewayOptions> options,
            DynamicConfigurationProvider configurationProvider,
            IHostApplicationLifetime lifetime,
            ILogger<HostedWebGatewayServerService> logger)
        {
            this.webGatewayService = webGatewayService;
            this.configurationProvider = configurationProvider;
            this.options = options.Value;
            this.lifetime = lifetime;
            this.logger = logger;
        }

        #endregion

        #region Worker Service

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Waiting for application to start
            var appStarted = await WaitForAppStartup(lifetime, stoppingToken);
            // If the host is cancelled before ApplicationStarted fires, nothing has been created
            // yet, so the method returns without running the shutdown path.
            if (!appStarted) return;

            AttachGlobalExceptionHandlers();

            logger.LogInformation("Connecting to Server Manager..");

            // Create communication settings
            var communicationSettings = CommunicationSettings.Default;
            // -1 ms equals Timeout.InfiniteTimeSpan. The local TCP port is overridden only when
            // ServerManagerPort is configured; otherwise the default settings keep their port.
            communicationSettings.ConnectTimeout = TimeSpan.FromMilliseconds(-1);
            communicationSettings.MaxReconnects = 0;
            if (options.ServerManagerPort.HasValue)
            {
                communicationSettings.LocalTcpPort = options.ServerManagerPort;
            }

            try
            {
                // Create proxies to Server Manager
                serverManagerConfigProxy = new ServerManagerConfigurationProxy();
                var projectRegistrationProxy = ProxyBuilder.CreateProxy<IProjectRegistration>();

                // Create and initialize channel client
                channelClient = new LocalChannelClient(Guid.NewGuid(), communicationSettings, "WebGateway Server");
                (channelClient as ChannelManagerClient).Disconnected += HandleChannelClientDisconnected;
                // The Disconnected handler is attached before connecting, so a drop at any later
                // point completes the wait at the end of this method.
                await channelClient.ConnectAsync(stoppingToken).ConfigureAwait(false);
                await channelClient.SetClientInfoUriAsync("urn:TORREREL:SybeRen:Client:WebGateway", stoppingToken);
                logger.LogInformation("Connected to Server Manager");

                // Initialize debug trace
                InitDebugTrace();

                // Initialize proxies
                await serverManagerConfigProxy.InitializeAsync(channelClient, stoppingToken).ConfigureAwait(false);
                await ((INetCommandServiceClient)projectRegistrationProxy).InitializeAsync(channelClient, stoppingToken).ConfigureAwait(false);

                // Configure WebGateway
                WebGatewayServiceConfig.EnvironmentDirectories = serverManagerConfigProxy.GetEnvironmentDirectories();
                // Subscribed before the service is initialized, so later configuration pushes
                // update the communication timeout through the dynamic provider.
                serverManagerConfigProxy.ConfigurationChanged += HandleServerManagerConfigurationChanged;
                webGatewayService.Initialize(serverManagerConfigProxy);
                // The returned task is discarded, because ShutdownAsync guards itself against a
                // second run, so this request and the finally block below do not disconnect twice.
                webGatewayService.OnShutdownRequestAction = () => { _ = ShutdownAsync(); };
                webGatewayControlStub = StubBuilder.CreateStub<IWebGatewayControl>(webGatewayService);
                webGatewayControlStub.Initialize(channelClient);

                logger.LogInformation("Starting WebGateway..");

                // Start WebGateway
                var config = new WebGatewayServiceConfig
                {
                    Mode = WebGatewayMode.Server,
                    Port = options.Port,
                };

                // The check only writes a trace and a log entry; StartServiceAsync below is called
                // whether the configuration is valid or not.
                if (!config.IsValid())
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Error, "WebGateway", "Configuration is invalid");
                    logger.LogInformation($"Configuration is invalid. (Port={config.Port})");
                }

                await webGatewayService.StartServiceAsync(config).ConfigureAwait(false);

                // Write debug trace
                DebugTrace.WriteLine(DebugTraceLevel.Info, "WebGateway", $"WebGateway Server started. (Configuration: Port={options.Port}, CommunicationTimeout={options.CommunicationTimeout?.ToString() ?? "<default>"}, LocalIp={options.LocalIp ?? "<default>"})");

                // Wait until app is cancelled or wait for cancellation of the Server
                await WaitForServerManagerDisconnectAsync(stoppingToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.LogCritical($"Exception occurred while executing WebGatewayServer:\n{ex}");

                // A failure anywhere in the setup sets the exit code to -1 and asks the host to
                // stop; the finally block still disconnects the channel.
                Environment.ExitCode = -1;
                lifetime.StopApplication();
            }
            finally
            {
                // Reached after a disconnect, after host cancellation, or after an exception.
                await ShutdownAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Reacts only to changes of the web gateway configuration type. Seconds are stored as
        /// TimeSpan text, so 90 becomes "00:01:30". WebGatewayOptionsBinder reads this key when
        /// "CommunicationTimeout" is absent; int parsing fails, and TimeSpan parsing then yields 1
        /// min 30 s.
        /// </summary>
        private void HandleServerManagerConfigurationChanged(object? sender, RemConfigurationChangedEventArgs e)
        {
            if (e.RemTypeName == nameof(RemWebGatewayConfiguration))
            {
                var cfg = serverManagerConfigProxy.GetWebGatewayConfiguration();
                configurationProvider.Set("CommunicationTimeoutTimeSpan", TimeSpan.FromSeconds(cfg.CommunicationTimeout).ToString());
            }
        }

        /// <summary>
        /// Unobserved task exceptions are only logged and traced. An unhandled exception sets the
        /// exit code to its HResult, or to -1 when the thrown object is not an Exception, and
        /// starts the one-time shutdown.
        /// </summary>
        private void AttachGlobalExceptionHandlers()
        {
            TaskScheduler.UnobservedTaskException += (o, e) =>
            {
                var ex = e.Exception.GetBaseException();
                logger.LogError($"Unobserved Task Exception: {ex}");
                DebugTrace.WriteLine(DebugTraceLevel.Info, "WebGateway", WebGatewayTraceGroups.None, $"Unobserved Task Exception occurred: {ex}");
            };

            AppDomain.CurrentDomain.UnhandledException += (o, e) =>
            {
                var ex = e.ExceptionObject as Exception;
                logger.LogError($"Unhandled Exception: {ex}");
                Environment.ExitCode = ex?.HResult ?? -1;
                ShutdownAsync();
            };
        }

        /// <summary>
        /// TrySetResult keeps repeated disconnect events from throwing once the task has already
        /// completed.
        /// </summary>
        private void HandleChannelClientDisconnected(object? sender, TransportConnectionStateChangedEventArgs e)
        {
            logger.LogInformation("Connection to Server Manager lost. Stopping WebGateway..");
            channelClientDisconnectedTcs?.TrySetResult();
        }

        /// <summary>
        /// Completed by the Disconnected handler; asynchronous continuations keep the rest of
        /// ExecuteAsync, including shutdown, off the thread that raises the event.
        /// </summary>
        private readonly TaskCompletionSource channelClientDisconnectedTcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
        /// <summary>
        /// Completes on whichever comes first, a disconnect or a cancelled token, and both lead to
        /// the same shutdown. If the token is already cancelled, Register runs the callback at
        /// once.
        /// </summary>
        private Task WaitForServerManagerDisconnectAsync(CancellationToken ct)
        {
            var cancelledSource = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            ct.Register(() => cancelledSource.SetResult());

            return Task.WhenAny(
                channelClientDisconnectedTcs.Task,        // WebGateway-Disconnect
                cancelledSource.Task);                    // Host-Cancellation
        }

        /// <summary>
        /// Stays 0 until the first shutdown begins, then 1. Interlocked.Exchange lets only the
        /// first of the finally block, the shutdown request action and the unhandled-exception
        /// handler proceed.
        /// </summary>
        private int shutdownInitiated;
        private async Task ShutdownAsync()
        {
            if (Interlocked.Exchange(ref shutdownInitiated, 1) == 1)
                return;

            try
            {
                if (channelClient != null)
                {
                    // WaitAsync throws a TimeoutException after 3 s, which is logged below; the
                    // Disconnect call keeps running on its pool thread while shutdown continues.
                    try
                    {
                        // 👇 workaround, in order to set a timeout for Disconnect (may internally calls SimCom32.OnEvent -> infinite loop)
                        await Task.Run(() => channelClient.Disconnect())
                                  .WaitAsync(TimeSpan.FromSeconds(3))
                                  .ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        logger.LogWarning(ex, "Timed out or failed during channelClient.Disconnect().");
                    }
                }
            }
            finally
            {
                // Stops the host even when disconnecting failed or timed out.
                lifetime.StopApplication();
            }
        }

        /// <summary>
        /// Returns true when ApplicationStarted fires first and false when the stopping token fires
        /// first. Both registrations are disposed on return, so the losing callback no longer runs.
        /// </summary>
        private static async Task<bool> WaitForAppStartup(IHostApplicationLifetime lifetime, CancellationToken stoppingToken)
        {
            var startedSource = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            var cancelledSource = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

            await using var reg1 = lifetime.ApplicationStarted.Register(() => startedSource.SetResult());
            await using var reg2 = stoppingToken.Register(() => cancelledSource.SetResult());

            var completed = await Task.WhenAny(startedSource.Task, cancelledSource.Task).ConfigureAwait(false);
            return completed == startedSource.Task;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Needs the connected channel client, so it is called only after ConnectAsync; it also
        /// registers the gateway's trace group flags.
        /// </summary>
        private void InitDebugTrace()
        {
            DebugTrace.Initialize("WebGateway Server", channelClient); // Register debug trace module for network client to send debug events to server
            DebugTrace.AddTraceModule(new DebugTraceGroupsConfigList(new DebugTraceFlagInfoList<WebGatewayTraceGroups>("WebGateway")));
        }


        #endregion

        #region fields

        readonly WebGatewayService webGatewayService;
        readonly DynamicConfigurationProvider configurationProvider;
        readonly WebGatewayOptions options;
        readonly IHostApplicationLifetime lifetime;
        readonly ILogger<HostedWebGatewayServerService> logger;
        ServerManagerConfigurationProxy serverManagerConfigProxy;
        /// <summary>
        /// Null until it is created in ExecuteAsync, and ShutdownAsync checks for that.
        /// </summary>
        AsyncChannelClient channelClient;
        INetCommandClient webGatewayControlStub;
        #endregion
    }
}
