/*
 * Keeps a client attached to one of two redundant servers and moves it between them. Connection
 * setup creates the master and slave connections and starts a connect for each, one of them
 * delayed, and returns once either attempt finishes. After the system starts, two server variables
 * are looked up and attached. Their changes feed CheckSystemStateAsync, which leaves the
 * connection alone on standby or system errors and detaches on redundancy or communication errors.
 * Otherwise it switches to the machine named by the master variable, falling back to the previous
 * server when activation fails. A disconnect of the current server retries that server after a
 * delay, then the other available one, and the project is reloaded on success.
 */
using System;
using RaldeRen.ProjectFileModel;
using System.Threading.Tasks;
using System.Threading;
using NLog;
using JetBrains.Annotations;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.RuntimeManagement;
using RaldeRen.Communication;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.PDBLink
{
    class ServerProxyRedundancy : ServerProxyRemoteBase
    {
        /// <summary>
        /// Names of the server variables that carry the system state and the requested master
        /// machine.
        /// </summary>
        private const string SystemStateVariableName = "__SYSTEM_STATE";
        private const string MasterServerVariableName = "__MASTER_SERVER";

        private RemoteServerConnection masterServerConnection;
        private RemoteServerConnection slaveServerConnection;
        /// <summary>
        /// A handle of 0 means the variable is not attached. TryConnectStateVars sets the handles,
        /// and DisconnectStateVarsAsync resets them to 0.
        /// </summary>
        private uint handleSystemStateVariable;
        private uint handleMasterServerVariable;

        /// <summary>
        /// Yields the master and then the slave as the fields currently hold them. Both are null
        /// until OnCreateRuntimeConnectionAsync has run.
        /// </summary>
        internal IEnumerable<RemoteServerConnection> ServerConnections
        {
            get
            {
                yield return masterServerConnection;
                yield return slaveServerConnection;
            }
        }

        /// <summary>
        /// Returns null when neither connection has the name. SingleOrDefault throws
        /// InvalidOperationException when both do.
        /// </summary>
        private RemoteServerConnection GetServerConnectionByName(string machineName)
        {
            return this.ServerConnections
                    .SingleOrDefault(svrCon => svrCon.ServerMachine == machineName);
        }

        /// <summary>
        /// Given master "A" and slave "B", "A" returns "B". A name matching neither machine matches
        /// both connections, so SingleOrDefault throws. When both connections use that name, the
        /// name itself is returned.
        /// </summary>
        private string GetNextServerConnection(string machineName)
        {
            var nextServer = this.ServerConnections.SingleOrDefault(svrCon => svrCon.ServerMachine != machineName);
            return nextServer != null ? nextServer.ServerMachine : machineName;
        }

        /// <summary>
        /// Updated only by CheckSystemStateAsync, with a state value that passed the quality check.
        /// </summary>
        public RemSystemStates SystemState { get; [UsedImplicitly] private set; }
        /// <summary>
        /// Cancelled in OnDisposing, which through the linked token also stops connect attempts
        /// that are still pending.
        /// </summary>
        private CancellationTokenSource disposeTokenSource = new CancellationTokenSource();

        internal ServerProxyRedundancy(ClientSettings settings, RedundancyServerProjectConfig serverConfig)
            : base(settings, serverConfig)
        {
        }

        protected override async Task<bool> OnCreateRuntimeConnectionAsync(LocalServerManagerProxy localServerManagerProxy,
                                                                           CancellationToken ct)
        {
            var config = (RedundancyServerProjectConfig) this.Configuration;
            this.masterServerConnection = this.CreateRemoteConnection(localServerManagerProxy, config.ServerMachine, config.ServerPort);
            this.slaveServerConnection = this.CreateRemoteConnection(localServerManagerProxy, config.SlaveServerMachine, config.SlaveServerPort);

            try
            {
                // The linked token is cancelled either by the caller's ct or by disposal.
                var cts = CancellationTokenSource.CreateLinkedTokenSource(this.disposeTokenSource.Token, ct);
                Task taskConnectFirst;
                Task taskConnectSecond;
                // ConnectSlaveAtStartUp swaps the roles: the slave connects at once and the master
                // after SlaveConnectDelay.
                if (config.ConnectSlaveAtStartUp)
                {
                    taskConnectFirst = this.ConnectToServerAsync(this.slaveServerConnection, TimeSpan.Zero, localServerManagerProxy.ClientAppUri, cts.Token);
                    taskConnectSecond = this.ConnectToServerAsync(this.masterServerConnection, config.SlaveConnectDelay, localServerManagerProxy.ClientAppUri, cts.Token);
                }
                else
                {
                    taskConnectFirst = this.ConnectToServerAsync(this.masterServerConnection, TimeSpan.Zero, localServerManagerProxy.ClientAppUri, cts.Token);
                    taskConnectSecond = this.ConnectToServerAsync(this.slaveServerConnection, config.SlaveConnectDelay, localServerManagerProxy.ClientAppUri, cts.Token);
                }
                // WhenAny completes when either attempt finishes, and its resulting task is not
                // awaited, so a fault in that attempt is not rethrown here. The other attempt
                // keeps running. Exceptions that do reach the catch are logged and yield false.
                await Task.WhenAny(taskConnectFirst, taskConnectSecond).WithCancellation(ct).ConfigureAwait(false);
                return true;
            }
            catch (Exception ex)
            {
                this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Error, $"CreateRuntimeConnectionAsync Server {this.Name}: {ex}");
            }

            return false;
        }

        protected override void OnRuntimeServerDisconnected(object sender, EventArgs e)
        {
            this.OnHandleDisconnected(sender as RemoteServerConnection);
        }

        /// <summary>
        /// async void, so every exception is caught and logged here. The project is reloaded only
        /// when the reconnected server is accepted as the current connection.
        /// </summary>
        protected override async void OnHandleReconnected(RemoteServerConnection connection)
        {
            this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Info, "Server '" + connection.ServerMachine + "' reconnected!");

            try
            {
                if (await this.TrySetCurrentConnectionAsync(connection).ConfigureAwait(false))
                {
                    await this.ReloadProjectAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Error, $"Exception on change to Server {this.ServerMachine}: {ex}");
            }
        }

        /// <summary>
        /// Ignores disconnects while reloading is disabled, and disconnects of any connection other
        /// than the current one. Steps: clear the current connection, fire the event, wait
        /// ReconnectDelay, retry the same server, try the first other available server, then reload
        /// on success.
        /// </summary>
        [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
        protected override async void OnHandleDisconnected(RemoteServerConnection connection)
        {
            if (!this.ReloadProjectEnabled)
            {
                return;
            }

            if (this.Connection != connection)
            {
                return;
            }

            await this.ClearCurrentConnectionAsync().ConfigureAwait(false);

            try
            {
                this.FireDisconnectedEvent(connection);
                await Task.Delay(this.Configuration.ReconnectDelay).ConfigureAwait(false);

                bool ok = false;
                if (connection.IsAvailable)
                {
                    ok = await this.TrySetCurrentConnectionAsync(connection).ConfigureAwait(false);
                }

                if (!ok)
                {
                    // With two connections this can only be the other one, and only when it is
                    // available.
                    var other = this.ServerConnections.FirstOrDefault(serverconnection => serverconnection != connection && serverconnection.IsAvailable);

                    if (other != null)
                    {
                        ok = await this.TrySetCurrentConnectionAsync(other).ConfigureAwait(false);
                    }
                }

                if (ok)
                {
                    await this.ReloadProjectAsync().ConfigureAwait(false);
                }
                else
                {
                    this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Error, $"Cannot switch from '{connection.ServerMachine}' to redundand server.");
                }
            }
            catch (Exception ex)
            {
                this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Error, $"Exception on change to Server {this.ServerMachine}: {ex}");
            }
        }

        /// <summary>
        /// ConnectStateVars is async void and returns at its first delay, so the base handling runs
        /// without waiting for the variables to attach.
        /// </summary>
        protected override void OnHandleSystemStarted()
        {
            this.ConnectStateVars();
            base.OnHandleSystemStarted();
        }

        /// <summary>
        /// Only non-null changes with a value for one of the two handles go to redundancy handling.
        /// That handling is not awaited, and the full array is still passed to the base.
        /// </summary>
        public override void OnVariableChanges(RemVariableValueChange[] changes)
        {
            this.HandleServerVariableChanges(changes.Where(value => value != null && value.Value != null && (value.VariableHandle == this.handleSystemStateVariable || value.VariableHandle == this.handleMasterServerVariable)));
            base.OnVariableChanges(changes);
        }

        [UsedImplicitly]
        private async void HandleServerVariableChanges(IEnumerable<RemVariableValueChange> values)
        {
            if (values == null)
            {
                return;
            }

            // Materializes the filtered Where query so that it is not evaluated twice.
            var enumerable = values as RemVariableValueChange[] ?? values.ToArray();

            if (enumerable.Length == 0)
            {
                return;
            }

            RemSystemStates? systemState = null;
            string requestedMaster = null;

            // ReSharper disable once PossibleNullReferenceException
            foreach (var value in enumerable)
            {
                if (value.VariableHandle == this.handleSystemStateVariable)
                {
                    // The value is converted to uint and cast to the flags enum. It is logged
                    // before its quality is checked.
                    var state = (RemSystemStates) Convert.ToUInt32(value.Value);

                    this.SystemLog(
                        PDBEventSource.PDBLinkClient, LogLevel.Info,
                        $"Connected to machine: {this.ServerMachine}, Status-Variable changed: {state}, Q: {value.Quality}");

                    // We ignore every reply without a good quality
                    if ((value.Quality & 0xFC) != 0xC0)
                    {
                        // For example, 0xC3 & 0xFC gives 0xC0 and passes, while 0x40 fails.
                        // Returning drops the whole batch, including any master change in it, and
                        // CheckSystemStateAsync is not called.
                        return;
                    }

                    // When several state values in one batch pass the check, the last one wins.
                    systemState = state;
                }
                else if (value.VariableHandle == this.handleMasterServerVariable)
                {
                    // The string form of the value is compared with the machine names of the
                    // connections.
                    requestedMaster = value.Value.ToString();
                    this.SystemLog(
                        PDBEventSource.PDBLinkClient, LogLevel.Info,
                        $"Connected to machine: {this.ServerMachine}, MasterServer-Variable changed: {requestedMaster}");
                }
            }

            // A batch that lacks one of the variables passes null for it.
            await this.CheckSystemStateAsync(systemState, requestedMaster).ConfigureAwait(false);
        }

        [UsedImplicitly]
        private async void ConnectStateVars()
        {
            // Waits the configured delay and gives up when the current connection is not
            // connected. When attaching fails, the method calls itself without awaiting, which
            // means another delay and another attempt. This repeats until the attach succeeds or
            // the connection is down.
            await Task.Delay(((RedundancyServerProjectConfig) this.Configuration).RedundancyVariableInitializationDelay).ConfigureAwait(false);

            if (!await this.ExecuteWithCurrentConnectionAsync(curCon => curCon.IsConnected).ConfigureAwait(false))
            {
                return;
            }

            if (!await this.TryConnectStateVars().ConfigureAwait(false))
            {
                this.ConnectStateVars();
            }
        }

        /// <summary>
        /// Each handle is resolved with a separate request. Both are then attached in one call,
        /// whose error codes come back in request order: [0] for the system state and [1] for the
        /// master. A false result makes ConnectStateVars retry.
        /// </summary>
        private async Task<bool> TryConnectStateVars()
        {
            var server = this.Connection.ServiceClientProxy;

            // Variable-Handle für Status-Variable holen
            var handles = await server.GetVariableHandlesAsync(this.Settings.GetClientInformation(), new[] { SystemStateVariableName }).ConfigureAwait(false);
            // FirstOrDefault gives 0 when the reply holds no handle, and the check below treats 0
            // as a missing variable.
            this.handleSystemStateVariable = handles.FirstOrDefault();

            handles = await server.GetVariableHandlesAsync(this.Settings.GetClientInformation(), new[] { MasterServerVariableName }).ConfigureAwait(false);
            this.handleMasterServerVariable = handles.FirstOrDefault();

            // Status-Variable vorhanden?
            if (this.handleSystemStateVariable == 0)
            {
                this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Fatal, $"Cannot connect to system-variable (__SYSTEM_STATE), redundancy-system disabled");
                return false;
            }

            if (this.handleMasterServerVariable == 0)
            {
                this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Fatal, $"Cannot connect to system-variable (__MASTER_SERVER), redundancy-system disabled");
                return false;
            }

            // Erfolgreich mit Variable "registrieren"
            var attachResult = await server.AttachVariablesAsync(this.Settings.GetClientInformation(),
                new[] { this.handleSystemStateVariable,
                this.handleMasterServerVariable }).ConfigureAwait(false);
            if (!attachResult.Succeeded)
            {
                // Per-variable errors are logged only when at least two codes are returned. The
                // result is false either way.
                if (attachResult.ErrorCodes != null && attachResult.ErrorCodes.Length >= 2)
                {
                    if (attachResult.ErrorCodes[0].ErrorCode > 0)
                    {
                        this.SystemLog(
                            PDBEventSource.PDBLinkClient,
                            LogLevel.Fatal,
                            $"Cannot successfully connect to system-variable ({SystemStateVariableName}) - error: {attachResult.ErrorCodes[0].ErrorCode}, redundancy-system disabled");
                    }

                    if (attachResult.ErrorCodes[1].ErrorCode > 0)
                    {
                        this.SystemLog(
                            PDBEventSource.PDBLinkClient, LogLevel.Fatal,
                            $"Cannot successfully connect to system-variable ({MasterServerVariableName}) - error: {attachResult.ErrorCodes[1].ErrorCode}, redundancy-system disabled");
                    }
                }

                return false;
            }

            this.SystemLog(
                PDBEventSource.PDBLinkClient, LogLevel.Info,
                $"Connect State-Var: {this.Name}, Handle: {this.handleSystemStateVariable}");
            this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Info, "Successfully connected to system-variables (__MASTER_SERVER and __SYSTEM_STATE), redundancy-system enabled");

            return true;
        }

        /// <summary>
        /// Returns early when neither handle is set. The detach request is started but not awaited.
        /// The handles are zeroed whether or not a connection exists.
        /// </summary>
        private async Task DisconnectStateVarsAsync()
        {
            if (this.handleSystemStateVariable == 0 && this.handleMasterServerVariable == 0)
            {
                return;
            }

            this.SystemLog(
                PDBEventSource.PDBLinkClient, LogLevel.Info,
                $"Disconnect State-Var: {this.Name}, Handle: {this.handleSystemStateVariable}");

            var server = this.Connection?.ServiceClientProxy;
            if (server != null)
            {
                // redundanz aushändigen
                server.DetachVariablesAsync(this.Settings.GetClientInformation(), new[] { this.handleSystemStateVariable, this.handleMasterServerVariable }).ConfigureAwait(false);
            }

            this.handleSystemStateVariable = 0;
            this.handleMasterServerVariable = 0;
        }

        /// <summary>
        /// First the state is recorded. Then active-standby or system-error bits stop any switch,
        /// and redundancy or communication errors detach the variables and stop. Each test (x &amp;
        /// F) == F needs every bit of F to be set. Only after these checks is the requested master
        /// considered.
        /// </summary>
        private async Task CheckSystemStateAsync(RemSystemStates? systemState, string requestedMaster)
        {
            if (systemState != null)
            {
                this.SystemState = systemState.Value;
                var isRuntimeStatusActiveStandby = (systemState.Value & RemSystemStates.StatusActiveStandby) == RemSystemStates.StatusActiveStandby;

                if (isRuntimeStatusActiveStandby)
                {
                    return;
                }

                var isRuntimeStatusError = (systemState.Value & RemSystemStates.SystemError) == RemSystemStates.SystemError;
                if (isRuntimeStatusError)
                {
                    return;
                }

                if ((systemState.Value & RemSystemStates.RedundancyError) == RemSystemStates.RedundancyError ||
                    (systemState.Value & RemSystemStates.CommunicationError) == RemSystemStates.CommunicationError)
                {
                    await this.DisconnectStateVarsAsync().ConfigureAwait(false);
                    this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Error, "Server " + this.ServerMachine + ": error in redundancy system, sync-interface not connected");
                    return;
                }
            }

            // A null systemState, meaning no valid state in the batch, goes straight to this
            // master check.
            if (string.IsNullOrEmpty(requestedMaster) || requestedMaster == this.ServerMachine)
            {
                this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Info, "noch kein neuer Master ausgehandelt oder es ist der aktuelle");
                return;
            }

            // Verbindung ist falsch
            var nextMaster = this.GetServerConnectionByName(requestedMaster);
            if (nextMaster == null || !nextMaster.IsAvailable)
            {
                return;
            }

            // ConnectionLock is not re-entrant and the steps below (ServerMachine, Clear/Activate)
            // take it themselves, so it is not held around the whole switch.
            {
                // Captured before clearing, so the events and the fallback refer to the old
                // server.
                var currConnection = this.Connection;
                // Only a connected old server has its variables detached and its command client
                // exited. The current connection is cleared in both cases.
                if (currConnection.IsConnected)
                {
                    this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Info, "Current master-server " + this.ServerMachine + " has changed, try to connect to backup-server: " + requestedMaster);
                    this.SystemLog(PDBEventSource.PDBLinkClient, LogLevel.Info, "Server: " + this.Name + " not connected 1");
                    await this.DisconnectStateVarsAsync().ConfigureAwait(false);
                    currConnection.NetCommandServiceClient.Exit();
                }
                await this.ClearCurrentConnectionAsync().ConfigureAwait(false);
                this.FireDisconnectedEvent(currConnection);

                if (await this.TryActivateConnectionAsync(nextMaster).ConfigureAwait(false))
                {
                    // After the switch, checks again with the same requested master, so the new
                    // server's state is evaluated.
                    await this.CheckSystemStateAsync(systemState, requestedMaster).ConfigureAwait(false);
                }
                else
                {
                    // A failed load leaves nextMaster as the current connection; it is cleared so
                    // the previous server can be activated again.
                    await this.ClearCurrentConnectionAsync().ConfigureAwait(false);
                    // The old server is activated again only when it is available. If it is not
                    // available, or its activation fails, the current connection stays cleared.
                    if (currConnection.IsAvailable && await this.TryActivateConnectionAsync(currConnection).ConfigureAwait(false))
                    {
                        // When the new master cannot be activated and the previous server is
                        // activated again, subscribers are told about a reconnect after the
                        // disconnect event fired above.
                        this.FireReconnectedEvent();
                    }
                }
            }
        }

        /// <summary>
        /// async void: waits for ConnectionLock, then cancels and disposes the token source so
        /// pending connects stop. The variables are detached while the connection is still current,
        /// and then both connections are cleared and disposed.
        /// </summary>
        protected override async void OnDisposing()
        {
            using (await this.ConnectionLock.LockAsync().ConfigureAwait(false))
            {
                this.disposeTokenSource.Cancel();
                this.disposeTokenSource.Dispose();

                await this.DisconnectStateVarsAsync().ConfigureAwait(false);

                this.ClearRemoteConnection(this.masterServerConnection);
                this.masterServerConnection.Dispose();

                this.ClearRemoteConnection(this.slaveServerConnection);
                this.slaveServerConnection.Dispose();
            }
            // Takes ConnectionLock itself (not re-entrant), so it runs after the lock is released.
            await this.ClearCurrentConnectionAsync().ConfigureAwait(false);
        }
    }
}
