/*
 * Keeps one current RemoteServerConnection for a server project and tracks whether the project on
 * it has loaded. OnCreateRuntimeConnectionAsync builds a connection and subscribes to its events.
 * ConnectToServerAsync then initializes the server manager and either activates the connection and
 * loads the project, or, once reloading is enabled, sets the connection and reloads.
 * ConnectionLock guards Connection and the load flag, and the Execute helpers run lambdas under
 * it. A disconnect clears the load state but keeps the connection; a later reconnect or runtime
 * disconnect triggers a delayed reload, which raises Reconnected on success.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using RaldeRen.Async;
using RaldeRen.Communication;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Base class for all ServerProxy that connect to a remote server.
    /// </summary>
    internal class ServerProxyRemoteBase : ServerProxy, IRemoteServerProxy, IDisposable
    {
        private static readonly Logger logger = LogManager.GetLogger("ServerProxy");
        /// <summary>
        /// Serializes changes to Connection, isLoadSucceeded and EventForwarder; it is taken both
        /// by awaiting LockAsync and through the blocking Lock().
        /// </summary>
        protected readonly AsyncLock ConnectionLock = new AsyncLock();
        /// <summary>
        /// Volatile because GetStatusAsync, OnHandleReconnected and ReloadProjectAsync read it
        /// outside the lock.
        /// </summary>
        private volatile bool isLoadSucceeded;
        /// <summary>
        /// Result of the last ReloadProjectAsync load, which GetStatusAsync reads;
        /// TryActivateConnectionAsync keeps its result local and does not update this field.
        /// </summary>
        private RemServerRuntimeStatus loadProjectResult;

        #region Construction and destruction

        internal ServerProxyRemoteBase(ClientSettings settings, ServerProjectConfig serverConfig)
            : base(settings, serverConfig)
        {
        }

        /// <summary>
        /// A runtime-server disconnect resets the load state and starts a fire-and-forget reload on
        /// the same connection, which does nothing unless reloading is enabled.
        /// </summary>
        protected virtual void OnRuntimeServerDisconnected(object sender, EventArgs e)
        {
            ClearRuntime();
            ReloadProject();
        }

        /// <summary>
        /// Opens a TCP connection unless the target is the local machine on the default port. For
        /// example, localhost on Constants.DefaultTcpPort reuses the local server manager's channel
        /// client, while localhost on any other port opens a network connection. Both branches
        /// subscribe the same four handlers that ClearRemoteConnection removes, so the two lists
        /// must stay in step.
        /// </summary>
        protected RemoteServerConnection CreateRemoteConnection(LocalServerManagerProxy localServerManagerProxy, string serverMachineName, int port)
        {
            if (!IPAddressHelper.IsLocalhost(serverMachineName) || (port != Constants.DefaultTcpPort))
            {
                var con = new RemoteServerConnection(Settings.ClientInfoId, serverMachineName, port, this.Configuration.GetCommunicationSettings(), Settings.ProjectName, Configuration.ServerProjectName, Configuration.ServerProjectVersion);
                con.Reconnected += this.OnReconnected;
                con.Disconnected += this.OnDisconnected;
                con.RuntimeServerDisconnected += this.OnRuntimeServerDisconnected;
                con.CurrentServerProxyDisposing += this.OnCurrentServerProxyDisposing;
                return con;
            }
            else
            {
                var con = new RemoteServerConnection(localServerManagerProxy.LocalClient, Configuration.GetCommunicationSettings().ConnectTimeout, this.Configuration.ServerProjectName, this.Configuration.ServerProjectVersion);
                con.Reconnected += this.OnReconnected;
                con.Disconnected += this.OnDisconnected;
                con.RuntimeServerDisconnected += this.OnRuntimeServerDisconnected;
                con.CurrentServerProxyDisposing += this.OnCurrentServerProxyDisposing;
                return con;
            }
        }

        protected void ClearRemoteConnection(RemoteServerConnection connectionToClear)
        {
            if (connectionToClear == null)
            {
                return;
            }

            connectionToClear.Reconnected -= this.OnReconnected;
            connectionToClear.Disconnected -= this.OnDisconnected;
            connectionToClear.RuntimeServerDisconnected -= this.OnRuntimeServerDisconnected;
            connectionToClear.CurrentServerProxyDisposing -= this.OnCurrentServerProxyDisposing;
        }

        /// <summary>
        /// A sender that is not a RemoteServerConnection results in a null proxy being passed to
        /// OnDetachFromRuntimeEvents.
        /// </summary>
        private void OnCurrentServerProxyDisposing(object sender, EventArgs e)
        {
            var connection = sender as RemoteServerConnection;

            this.OnDetachFromRuntimeEvents(connection?.ServiceClientProxy);
        }

        /// <summary>
        /// Returns the shared load flag rather than the result of this attempt, so a refused
        /// connection still reports the state of an earlier load.
        /// </summary>
        protected override async Task<bool> OnCreateRuntimeConnectionAsync(LocalServerManagerProxy localServerManagerProxy, CancellationToken ct)
        {
            RemoteServerConnection remote = this.CreateRemoteConnection(localServerManagerProxy, Configuration.ServerMachine, Configuration.ServerPort);
            await ConnectToServerAsync(remote, TimeSpan.Zero, localServerManagerProxy.ClientAppUri, ct).ConfigureAwait(false);
            return this.isLoadSucceeded;
        }

        /// <summary>
        /// Reloading is turned off before the base shutdown runs, so disconnects raised during
        /// shutdown no longer schedule a project reload.
        /// </summary>
        public override void PrepareShutdown()
        {
            this.ReloadProjectEnabled = false;
            base.PrepareShutdown();
        }

        #endregion

        #region IRemoteServerProxy Members******************************************************************

        public void HandleSystemStarted()
        {
            this.OnHandleSystemStarted();
        }

        /// <summary>
        /// Once the project has loaded, this returns Running without taking the connection lock. It
        /// returns the default value, Running, when there is no current connection.
        /// </summary>
        public Task<PDBProjectServerStatus> GetStatusAsync()
        {
            if (this.isLoadSucceeded)
            {
                return Task.FromResult(PDBProjectServerStatus.Running);
            }
            return this.ExecuteWithCurrentConnectionAsync(CheckStatus);

            // Unavailable maps to Error. Available but not connected maps the last reload result:
            // ProjectIsOutOfDate and ProjectConnecting pass through, and any other result falls
            // through to Running.
            PDBProjectServerStatus CheckStatus(RemoteServerConnection con)
            {
                // Determine server status.
                if (!con.IsAvailable)
                {
                    return PDBProjectServerStatus.Error;
                }
                else if (!con.IsConnected)
                {
                    if (this.loadProjectResult == RemServerRuntimeStatus.ProjectIsOutOfDate)
                    {
                        return PDBProjectServerStatus.ProjectIsOutOfDate;
                    }
                    else if (this.loadProjectResult == RemServerRuntimeStatus.ProjectConnecting)
                    {
                        return PDBProjectServerStatus.Connecting;
                    }
                }

                return PDBProjectServerStatus.Running;
            }
        }

        protected virtual void OnHandleSystemStarted()
        {
        }

        public bool ReloadProjectEnabled { get; private set; }
        #endregion

        #region ReloadProject on reconnection

        private void OnReconnected(object sender, EventArgs e)
        {
            this.OnHandleReconnected(sender as RemoteServerConnection);
        }

        /// <summary>
        /// Nothing to do while the project is still loaded; otherwise ReloadProject waits
        /// ReconnectDelay and reloads, provided reloading is enabled.
        /// </summary>
        protected virtual void OnHandleReconnected(RemoteServerConnection connection)
        {
            if (this.isLoadSucceeded)
            {
                return;
            }

            this.ReloadProject();
        }

        #endregion

        /// <summary>
        /// Returns null when there is no current connection.
        /// </summary>
        protected override ChannelClient OnGetChannelClient()
        {
            return this.ExecuteWithCurrentConnection(remoteSingleServerConnection => remoteSingleServerConnection.Client);
        }
        /// <summary>
        /// A zero delay connects at once, and any other delay honours ct. While
        /// ReloadProjectEnabled is false, as before the first successful activation, the connection
        /// is activated and loaded under the lock. Once reloading is enabled, the connection is
        /// made current first so the reload can read server data, and a refused swap skips the
        /// reload.
        /// </summary>
        protected async Task ConnectToServerAsync(RemoteServerConnection connection, TimeSpan taskDelay, string clientApUri, CancellationToken ct)
        {
            if (taskDelay != TimeSpan.Zero)
            {
                //reconnect with delay
                await Task.Delay(taskDelay, ct).ConfigureAwait(false);
            }

            //initialize server
            await connection.InitializeServerManagerAsync(clientApUri, ct).ConfigureAwait(false);

            if (ReloadProjectEnabled)
            {
                //set connection immediately so that loading project can access server data
                if (await TrySetCurrentConnectionAsync(connection).ConfigureAwait(false))
                {
                    await ReloadProjectAsync().ConfigureAwait(false);
                }
            }
            else
            {
                await this.TryActivateConnectionAsync(connection).WithCancellation(ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// An existing current connection is never replaced; the call logs and returns false
        /// instead. Connection is set before LoadProjectAsync, so it stays current even if the load
        /// fails, and only a successful load enables later reloads.
        /// </summary>
        protected async Task<bool> TryActivateConnectionAsync(RemoteServerConnection connection)
        {
            if (connection == null)
            {
                return false;
            }

            using (await this.ConnectionLock.LockAsync().ConfigureAwait(false))
            {
                if (this.Connection != null)
                {
                    // Placeholders: {0} is the proxy name, {1} the rejected machine and {2} the
                    // current machine.
                    SystemLog(PDBEventSource.System, LogLevel.Info, string.Format("Cannot change current connection '{2}' to '{1}': while server '{0}' is connected!", Name, connection.ServerMachine, Connection.ServerMachine));
                    return false;
                }

                //set new current connection
                this.Connection = connection;

                var result = await connection.LoadProjectAsync(Settings.GetClientInformation()).ConfigureAwait(false);
                this.isLoadSucceeded = result.LoadSucceeded();
                if (this.isLoadSucceeded)
                {
                    this.ReloadProjectEnabled = true;
                }
                return this.isLoadSucceeded;
            }
        }

        /// <summary>
        /// Same guard as TryActivateConnectionAsync but without loading; the caller runs the reload
        /// afterwards.
        /// </summary>
        protected async Task<bool> TrySetCurrentConnectionAsync(RemoteServerConnection connection)
        {
            if (connection == null)
            {
                return false;
            }

            using (await ConnectionLock.LockAsync().ConfigureAwait(false))
            {
                if (this.Connection != null)
                {
                    SystemLog(PDBEventSource.System, LogLevel.Info, string.Format("Cannot change current connection '{2}' to '{1}': while server '{0}' is connected!", Name, connection.ServerMachine, Connection.ServerMachine));
                    return false;
                }

                //set new current connection
                this.Connection = connection;
                return true;
            }
        }

        /// <summary>
        /// Resets state only: the connection keeps its event handlers and is not disposed, both of
        /// which OnDisposing does.
        /// </summary>
        protected async Task ClearCurrentConnectionAsync()
        {
            using (await ConnectionLock.LockAsync().ConfigureAwait(false))
            {
                this.Connection = null;
                this.isLoadSucceeded = false;
                this.EventForwarder = null;
            }
        }

        #region Reload project and reconnect

        /// <summary>
        /// Declared async void, so callers cannot await it, and reload exceptions are caught and
        /// logged here. The flag is checked only before the delay; a Dispose during the wait is
        /// caught by the null Connection check in ReloadProjectAsync.
        /// </summary>
        protected async void ReloadProject()
        {
            if (!ReloadProjectEnabled)
            {
                return;
            }

            await Task.Delay(Configuration.ReconnectDelay).ConfigureAwait(false);

            try
            {
                await this.ReloadProjectAsync().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                SystemLog(PDBEventSource.Client, LogLevel.Error, "Exception in reload project: " + exception);
            }
        }

        /// <summary>
        /// Loads under the lock and returns early when the project is already loaded or there is no
        /// connection, so overlapping reload triggers collapse into a single load.
        /// </summary>
        protected async Task ReloadProjectAsync()
        {
            using (await this.ConnectionLock.LockAsync().ConfigureAwait(false))
            {
                if (this.isLoadSucceeded)
                {
                    //already running
                    return;
                }

                if (this.Connection == null)
                {
                    return;
                }

                SystemLog(PDBEventSource.Client, LogLevel.Info, "Starting server " + Name + " ...");

                loadProjectResult = await this.Connection.LoadProjectAsync(Settings.GetClientInformation()).ConfigureAwait(false);
                this.isLoadSucceeded = loadProjectResult.LoadSucceeded();
                if (!this.isLoadSucceeded)
                {
                    SystemLog(PDBEventSource.Client, NLog.LogLevel.Error, string.Format("Cannot load project {0}, Result: {1}", this.Name, loadProjectResult));
                }
            }

            // Reconnected is raised after the lock is released, so handlers run without
            // ConnectionLock held; exceptions from handlers are logged and not rethrown.
            if (this.isLoadSucceeded)
            {
                try
                {
                    this.Reconnected?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception exception)
                {
                    SystemLog(PDBEventSource.Client, NLog.LogLevel.Error, "Exception in Reconnect Event" + exception);
                }
            }
        }

        #endregion

        /// <summary>
        /// Keeps Connection so that a later reload can reuse it; only the load flag and the event
        /// forwarder are reset.
        /// </summary>
        internal override void ClearRuntime()
        {
            using (ConnectionLock.Lock())
            {
                isLoadSucceeded = false;
                EventForwarder = null;
            }
        }

        #region Disconnect events

        /// <summary>
        /// A disconnect does not reload by itself; the reload follows from the connection's
        /// Reconnected event through OnHandleReconnected.
        /// </summary>
        protected virtual void OnHandleDisconnected(RemoteServerConnection connection)
        {
            ClearRuntime();
            FireDisconnectedEvent(connection);
        }

        protected void OnDisconnected(object sender, EventArgs e)
        {
            this.OnHandleDisconnected(sender as RemoteServerConnection);
        }

        public event EventHandler<DisconnectedEventArgs> Disconnected;
        public event EventHandler<EventArgs> Reconnected;

        protected void FireDisconnectedEvent(RemoteServerConnection connection)
        {
            Disconnected?.Invoke(this, new DisconnectedEventArgs { Machine = connection.ServerMachine, Port = connection.ServerPort });
        }

        protected void FireReconnectedEvent()
        {
            Reconnected?.Invoke(this, EventArgs.Empty);
        }
        #endregion


        /// <summary>
        /// True only when the transport is connected and the project has loaded; a live link with a
        /// failed load reports false.
        /// </summary>
        protected override bool OnGetIsConnected()
        {
            return (this.Connection?.IsConnected ?? false) && this.isLoadSucceeded;
        }

        
        
        /// <summary>
        /// Turning reloading off first stops events raised during teardown from scheduling new
        /// reloads.
        /// </summary>
        public void Dispose()
        {
            this.ReloadProjectEnabled = false;
            this.OnDisposing();
        }

        /// <summary>
        /// Handlers are removed before disposing, so events raised while the connection is disposed
        /// no longer reach this proxy.
        /// </summary>
        protected virtual void OnDisposing()
        {
            using (ConnectionLock.Lock())
            {
                this.ClearRemoteConnection(this.Connection);

                this.Connection?.Dispose();
                this.Connection = null;
            }
        }

        public void SystemLog(PDBEventSource source, NLog.LogLevel level, string message)
        {
            logger.WithProperty("EventSource", source).Log(level, message);
        }

        #region Properties
        /// <summary>
        /// Returns null when there is no current connection; ServerPort likewise returns 0.
        /// </summary>
        public string ServerMachine
        {
            get
            {
                return ExecuteWithCurrentConnection(serverConnection => serverConnection.ServerMachine);
            }
        }

        public int ServerPort
        {
            get
            {
                return ExecuteWithCurrentConnection(serverConnection => serverConnection.ServerPort);
            }
        }

        /// <summary>
        /// Returns null without a connection and also while the project has not loaded, so callers
        /// never get the service proxy of an unloaded project.
        /// </summary>
        public override IServerAdapter Server
        {
            get
            {
                return ExecuteWithCurrentConnection(serverConnection =>
                {
                    if (!this.isLoadSucceeded)
                    {
                        return null;
                    }

                    return serverConnection.ServiceClientProxy;
                });
            }
        }

        /// <summary>
        /// Gets the current server connection
        /// </summary>
        protected RemoteServerConnection Connection
        {
            get;
            private set;
        }

        /// <summary>
        /// The function runs while ConnectionLock is held, so Connection cannot change during the
        /// call. With no connection the function is not called and default(TRes) is returned.
        /// </summary>
        public TRes ExecuteWithCurrentConnection<TRes>(Func<RemoteServerConnection, TRes> connectionFunc)
        {
            using (ConnectionLock.Lock())
            {
                return Connection == null ? default(TRes) : connectionFunc(Connection);
            }
        }

        /// <summary>
        /// Awaits the lock instead of blocking; the function itself still runs synchronously under
        /// it.
        /// </summary>
        public async Task<TRes> ExecuteWithCurrentConnectionAsync<TRes>(Func<RemoteServerConnection, TRes> connectionFunc)
        {
            using (await ConnectionLock.LockAsync().ConfigureAwait(false))
            {
                return Connection == null ? default(TRes) : connectionFunc(Connection);
            }
        }
        #endregion
    }
}
