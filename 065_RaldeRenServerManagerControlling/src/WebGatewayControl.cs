namespace RaldeRen.ServerManager.Controlling;

using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.Communication.TransportChannels;
using RaldeRen.RuntimeManagement;
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Services;

/// <summary>
/// Controls a WebGateway connection.
/// </summary>
public sealed class WebGatewayControl
{
    /// <summary>
    /// Channel identity for the gateway control service, compared against registered channels
    /// before the proxy connects.
    /// </summary>
    private static readonly Uri WebGatewayControlServiceUri = ServiceUri.Create<IWebGatewayControl>();
    private static readonly TimeSpan WebGatewayControlConnectTimeout = TimeSpan.FromSeconds(5);

    private readonly IWebGatewayControl webGatewayControlProxy = ProxyBuilder.CreateProxy<IWebGatewayControl>();

    private readonly ChannelClient channelClient;
    private readonly IServerConfiguration serverManagerConfigProxy;
    private readonly ServerManagerControllingTraceSource traceSource;

    private readonly AsyncLock proxyInitializationLock = new();
    private WebGatewayStatus status;

    /// <summary>
    /// The generated proxy also implements the client interface, which supplies connection state
    /// and initialization.
    /// </summary>
    private INetCommandServiceClient ServiceClient => (INetCommandServiceClient)this.webGatewayControlProxy;

    internal WebGatewayControl(ChannelClient channelClient, IServerConfiguration serverManagerConfigProxy,
        ServerManagerControllingTraceSource traceSource)
    {
        this.channelClient = channelClient;
        this.serverManagerConfigProxy = serverManagerConfigProxy;
        this.traceSource = traceSource;
    }

    /// <summary>
    /// Gets the number of connected clients.
    /// </summary>
    public int ClientCount { get; private set; }

    /// <summary>
    /// Gets the current status.
    /// </summary>
    public WebGatewayStatus Status
    {
        get => this.status;
        // Every assignment raises StatusChanged, even when the value is unchanged.
        private set
        {
            this.status = value;
            this.StatusChanged?.Invoke(this, this.status);
        }
    }

    /// <summary>
    /// Occurs when <see cref="WebGatewayControl"/> configuration is changed.
    /// </summary>
    [Obsolete("Configuration does not change during runtime.", true)]
    public event EventHandler<WebGatewayConfiguration> CurrentConfigurationChanged;

    /// <summary>
    /// Occurs when <see cref="WebGatewayControl"/> status was changed.
    /// </summary>
    public event EventHandler<WebGatewayStatus> StatusChanged;

    private void HandleStatusChanged(object sender, WebGatewayStatusEventArgs e)
    {
        this.Status = e.Status.ToWebGatewayStatus();
    }

    /// <summary>
    /// With relyOnRegisteredChannels, initialization is only tried when the gateway channel is
    /// already registered; false forces a connect attempt, used after enabling autostart.
    /// </summary>
    private async Task<bool> InitializeProxyAsync(bool relyOnRegisteredChannels = true)
    {
        // Checked before taking the lock for a cheap fast path; this is not re-checked inside the
        // lock, so two waiting callers can both initialize.
        if (this.ServiceClient.IsConnected)
        {
            return true;
        }

        using (await this.proxyInitializationLock.LockAsync().ConfigureAwait(false))
        {
            try
            {
                if (!relyOnRegisteredChannels ||
                    this.channelClient.RegisteredChannels.Any(ch => ch.ChannelUri == WebGatewayControlServiceUri))
                {
                    await this.ServiceClient.InitializeAsync(this.channelClient, WebGatewayControlConnectTimeout)
                        .AsTask().ConfigureAwait(false);
                    await this.InitializeAsync().ConfigureAwait(false);

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        return false;
    }

    private async Task InitializeAsync()
    {
        // Handlers are removed before being added so repeated initialization never subscribes them
        // twice.
        this.webGatewayControlProxy.StatusChanged -= this.HandleStatusChanged;
        this.webGatewayControlProxy.ConnectionOpened -= this.HandleConnectionOpened;
        this.webGatewayControlProxy.ConnectionClosed -= this.HandleConnectionClosed;

        this.webGatewayControlProxy.StatusChanged += this.HandleStatusChanged;
        this.webGatewayControlProxy.ConnectionOpened += this.HandleConnectionOpened;
        this.webGatewayControlProxy.ConnectionClosed += this.HandleConnectionClosed;

        // The count is seeded from a snapshot; open and close events adjust it afterwards, so
        // events arriving between subscribing and this read can be counted twice.
        var connectionInfos = await Task.Run(() => this.webGatewayControlProxy.GetConnectionInfos());
        this.ClientCount = connectionInfos.Length;

        var currentStatus = await Task.Run(() => this.webGatewayControlProxy.GetStatus()).ConfigureAwait(false);
        this.Status = currentStatus.ToWebGatewayStatus();
    }

    private void HandleConnectionClosed(object sender, ConnectionInfoEventArgs e)
    {
        // Not clamped; it follows the gateway's open and close events.
        --this.ClientCount;
    }

    private void HandleConnectionOpened(object sender, ConnectionInfoEventArgs e)
    {
        ++this.ClientCount;
    }

    /// <summary>
    /// Gets the current Web Gateway configuration.
    /// </summary>
    /// <returns>A new instance of <see cref="WebGatewayConfiguration"/> with current values.</returns>
    public async Task<WebGatewayConfiguration> GetConfigurationAsync()
    {
        return (await Task.Run(this.serverManagerConfigProxy.GetWebGatewayConfiguration)).ToWebGatewayConfiguration();
    }

    /// <summary>
    /// Changes and applied a new Web Gateway configuration.
    /// </summary>
    /// <param name="changeAction">Action delegate that shall change the configuration members.</param>
    public async Task ChangeConfigurationAsync(Action<WritableWebGatewayConfiguration> changeAction)
    {
        // Read, modify, write: settings the callback leaves untouched are written back with their
        // current values. Concurrent changes from elsewhere between read and write are
        // overwritten.
        var remConfiguration = await Task.Run(this.serverManagerConfigProxy.GetWebGatewayConfiguration)
            .ConfigureAwait(false);
        var writableConfig = remConfiguration.ToWritableWebGatewayConfiguration();

        changeAction(writableConfig);

        await Task.Run(() =>
            this.serverManagerConfigProxy.SetWebGatewayConfiguration(writableConfig.ToRemWebGatewayConfiguration()))
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Starts the Web Gateway service process.
    /// </summary>
    /// <returns>New <see cref="WebGatewayStatus"/>.</returns>
    [Obsolete("The WebGateway service cannot be started manually anymore.", true)]
    public async Task<WebGatewayStatus> StartServiceAsync()
    {
        if (!await this.InitializeProxyAsync().ConfigureAwait(false))
        {
            throw new InvalidOperationException("Not connected to WebGateway server");
        }

        return (await Task.Run(() => this.webGatewayControlProxy.GetStatus()).ConfigureAwait(false)).ToWebGatewayStatus();
    }

    /// <summary>
    /// Stops the Web Gateway service process.
    /// </summary>
    [Obsolete("The WebGateway service cannot be stopped without shutting down the process anymore.", true)]
    public async Task StopServiceAsync()
    {
        if (!await this.InitializeProxyAsync().ConfigureAwait(false))
        {
            throw new InvalidOperationException("Not connected to WebGateway server");
        }

        await this.webGatewayControlProxy.StopAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Shuts down the Web Gateway process.
    /// <para>NOTE: If IsWebGatewayEnabled is set in the ServerManager configuration
    /// an exception is thrown as the Web Gateway would be immediately restarted by the ServerManager.</para>
    /// </summary>
    /// <exception cref="InvalidOperationException">IsWebGatewayEnabled is set in ServerManagerConfiguration</exception>
    public async Task ShutdownAsync()
    {
        // With no reachable gateway there is nothing to shut down, so this returns silently.
        if(!await this.InitializeProxyAsync().ConfigureAwait(false))
        {
            return;
        }

        // Check configuration
        var configuration = await Task.Run(() => this.serverManagerConfigProxy.GetServerManagerConfiguration())
            .ConfigureAwait(false);
        // The server manager would restart a gateway that is enabled, so shutdown is refused until
        // autostart is switched off.
        if (configuration.IsWebGatewayEnabled)
        {
            throw new InvalidOperationException(
                "Cannot shutdown WebGateway process, because IsWebGatewayEnabled in ServerManager configuration is set.");
        }
        // The gateway may exit before replying, so a transport failure here counts as success.
        try
        {
            await Task.Run(() => this.webGatewayControlProxy.Shutdown()).ConfigureAwait(false);
        }
        catch (ChannelManagerTransportException)
        {
            // WebGateway process might exit prematurely, before response can be sent back
        }
    }

    /// <summary>
    /// Starts the WebGateway and waits until it is running.
    /// <para>The WebGateway is switched to autostart if neccessary.</para>
    /// </summary>
    public async Task<bool> StartAsync()
    {
        // A connected or reachable gateway means nothing needs to change.
        if (await this.InitializeProxyAsync(true).ConfigureAwait(false))
        {
            return true;
        }

        await this.SetAutostartAsync(true).ConfigureAwait(false);
        // The second attempt ignores registered channels because the gateway was only just enabled
        // and its channel may not be registered yet.
        return await this.InitializeProxyAsync(false).ConfigureAwait(false);
    }

    /// <summary>
    /// Switches autostart of the WebGateway.
    /// </summary>
    /// <param name="enabled">True to switch autostart on; otherwise false.</param>
    public async Task SetAutostartAsync(bool enabled)
    {
        // The whole server manager configuration is read and written back with only
        // IsWebGatewayEnabled changed.
        var config = await Task.Run(() => this.serverManagerConfigProxy.GetServerManagerConfiguration())
            .ConfigureAwait(false);
        var remConfiguration = config;
        remConfiguration.IsWebGatewayEnabled = enabled;
        await Task.Run(() => this.serverManagerConfigProxy.SetServerManagerConfiguration(remConfiguration))
            .ConfigureAwait(false);
    }
}
