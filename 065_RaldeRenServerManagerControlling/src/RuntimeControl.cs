/*
 * Controls one runtime project of a Server Manager over a shared channel. It starts the project
 * through a client or server project manager, stops it through a per-runtime control proxy and
 * opens diagnostics. A project snapshot backs every property and decides which start path applies,
 * and each Update call replaces it. StartAsync and StopAsync each arm a completion source and then
 * wait. Update completes the start wait on an error or running status and the stop wait when the
 * host process has exited. A channel disconnect cancels both waits.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Application;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.Communication.TransportChannels;
namespace RaldeRen.ServerManager.Controlling
{
    public sealed class RuntimeControl
    {
        /// <summary>
        /// Client details sent with every start or load request; the culture LCID and machine name
        /// are read once, at type initialization, so a later UI culture change is not reflected.
        /// </summary>
        private static readonly RemClientInformation ClientInfo = new RemClientInformation
        {
            AccessMode = RemClientAccessMode.LocalWindow,
            ClientId = Guid.Empty,
            ConnectionTimeOut = new TimeSpan(0, 1, 0),
            CurrentLcid = System.Globalization.CultureInfo.CurrentUICulture.LCID,
            MachineName = Environment.MachineName,
            ProjectName = "RuntimeControl"
        };


        private readonly ChannelClient channelClient;
        private readonly Func<Task<ServerProjectManagerProxy>> serverProjectManagerProxyFactory;
        private readonly Func<Task<IClientProjectManager>> clientProjectManagerProxyFactory;

        /// <summary>
        /// Latest snapshot; Update swaps in a new instance, so each property reflects the last
        /// report, and a completed StopAsync writes Stopped into it.
        /// </summary>
        private RemServerRuntimeProject remProject;

        private RuntimeControlProxy runtimeControlProxy;
        /// <summary>
        /// Created here so an Update arriving before any StartAsync has a target; continuations run
        /// asynchronously so completing it inside Update does not run the awaiting start code on
        /// the reporting thread.
        /// </summary>
        private TaskCompletionSource<RuntimeStatus> tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
        private TaskCompletionSource<object> stopTcs;



        public event EventHandler<RuntimeStatus> StatusChanged;
        public event EventHandler<int> ClientCountChanged;
        internal RuntimeControl(
            ChannelClient channelClient,
             Func<Task<ServerProjectManagerProxy>> serverProjectManagerFactory,
             Func<Task<IClientProjectManager>> clientProjectManagerFactory,
            RemServerRuntimeProject remProject)
        {
            this.channelClient = channelClient;
            this.channelClient.Disconnected += this.HandleChannelClientDisconnected;
            this.serverProjectManagerProxyFactory = serverProjectManagerFactory;
            this.clientProjectManagerProxyFactory = clientProjectManagerFactory;
            this.remProject = remProject;
        }

        private void HandleChannelClientDisconnected(object sender, TransportConnectionStateChangedEventArgs e)
        {
            // Awaiting a cancelled source makes a pending StartAsync or StopAsync throw
            // TaskCanceledException instead of waiting for a report.
            this.tcs?.TrySetCanceled();
            this.stopTcs?.TrySetCanceled();
        }
        /// <summary>
        /// Returns true when a connected proxy exists or a new one connects within five seconds. An
        /// empty RuntimeId returns false and leaves the field as it was; any exception during
        /// connect discards the new proxy. Callers ignore the result and test the field instead.
        /// </summary>
        private async Task<bool> InitializeProxyAsync()
        {
            if (this.runtimeControlProxy != null && this.runtimeControlProxy.IsConnected)
            {
                return true;
            }
            if (this.remProject.RuntimeId != Guid.Empty)
            {
                this.runtimeControlProxy = new RuntimeControlProxy(this.remProject.RuntimeId);
                try
                {
                    await this.runtimeControlProxy.InitializeAsync(this.channelClient, TimeSpan.FromSeconds(5)).AsTask().ConfigureAwait(false);
                    return true;
                }
                catch (Exception)
                {
                    this.runtimeControlProxy = null;
                    return false;
                }
            }

            return false;
        }

        public Task<RuntimeStatus> StartAsync() => this.StartAsync(CancellationToken.None);

        /// <summary>
        /// Sends a start or load request, then waits until Update reports running or an error and
        /// returns that status; an already running snapshot returns the current status with no
        /// request sent.
        /// </summary>
        public async Task<RuntimeStatus> StartAsync(CancellationToken cancellationToken)
        {
            if (this.remProject.Status.Running())
            {
                return this.Status;
            }
            // A fresh source per call; the local copy keeps this call on its own source even if
            // another StartAsync replaces the field.
            this.tcs = new TaskCompletionSource<RuntimeStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
            var localTcs = this.tcs;
            // Cancellation first cancels the wait, then tries a stop limited to three seconds
            // whose failures are swallowed, since nothing awaits this callback. Disposing the
            // registration on return makes a later cancellation do nothing.
            using var ctr = cancellationToken.Register(async () => 
            {
                localTcs.TrySetCanceled();
                using CancellationTokenSource cts = new(TimeSpan.FromSeconds(3));

                try
                {
                    await this.StopAsync(cts.Token).ConfigureAwait(false);
                }
                catch 
                {
                }
            });
            RemLoadProjectInformation ret = null;
            // When the snapshot already shows a start by an individual client, no request is made
            // and ret stays null, so the proxy start below is skipped and only the status wait
            // remains.
            if (this.remProject.Status != RemServerRuntimeStatus.ByIndividualClientWithoutClientControl && this.remProject.Status != RemServerRuntimeStatus.ByIndividualClient)
            {
                // Static, Dynamic and ManualDedicated hosts go through the client project manager,
                // which must be connected; every other host handling, Manual included, is loaded
                // through the server project manager.
                if (this.remProject.HostHandling == RaldeRen.RuntimeManagement.ProjectHostHandling.Static
                  || this.remProject.HostHandling == RaldeRen.RuntimeManagement.ProjectHostHandling.Dynamic
                  || this.remProject.HostHandling == RaldeRen.RuntimeManagement.ProjectHostHandling.ManualDedicated)
                {
                    var pm = await this.clientProjectManagerProxyFactory().ConfigureAwait(false);
                    if (!((INetCommandServiceClient)pm).IsConnected)
                    {
                        throw new NotSupportedException("The target device does not support starting client or single applications.");
                    }
                    ret = await pm.StartProject(ClientInfo, this.remProject.RuntimeVersion, this.remProject.ProjectName).ConfigureAwait(false);
                }
                else
                {
                    var pm = await this.serverProjectManagerProxyFactory().ConfigureAwait(false);

                    ret = await pm.LoadProjectAsync(ClientInfo, this.remProject.RuntimeVersion, this.remProject.ProjectName);
                }
                if (ret.Status == RaldeRen.RuntimeManagement.RemServerProjectStatus.ErrorLoading.Status)
                {
                    return RuntimeStatus.ErrorOnLoading;
                }
                // A start the Server Manager refused or gave up on gets no further status update.
                if (ret.Status.Error() || ret.Status is RemServerRuntimeStatus.Timeout or RemServerRuntimeStatus.ProjectHasExit or RemServerRuntimeStatus.ProjectNotAvailable
                    or RemServerRuntimeStatus.ProjexctVersionNotSupported or RemServerRuntimeStatus.ProjectServerMaxConnectionsReached or RemServerRuntimeStatus.ErrorRunCountExceeded)
                {
                    return ret.Status.ToRuntimeStatus();
                }
            }

            // A ByIndividualClient reply on a Manual or ManualDedicated host also sends a start
            // through the runtime control proxy, asking for shutdown after the last client goes
            // offline; a Static host with the same reply only waits. Without a proxy the
            // null-conditional call sends nothing.
            if (ret != null
              && ret.Status == RemServerRuntimeStatus.ByIndividualClient
              && (this.remProject.HostHandling == RaldeRen.RuntimeManagement.ProjectHostHandling.Manual
              || this.remProject.HostHandling == RaldeRen.RuntimeManagement.ProjectHostHandling.ManualDedicated))
            {
                await this.InitializeProxyAsync().ConfigureAwait(false);
                await Task.Run(() =>
                {
                    ((IRuntimeControl)this.runtimeControlProxy)?.InitiateStart(RaldeRen.RuntimeManagement.ProjectShutdownMode.ShutDownAfterLastClientOffline);
                }, cancellationToken).ConfigureAwait(false);
            }
            // Ends only through Update, a disconnect or the token.
            return await localTcs.Task.ConfigureAwait(false);
        }

        public Task StopAsync(bool force = false) => this.StopAsync(CancellationToken.None, force);
        /// <summary>
        /// Requests a stop and waits until Update reports that the host process exited. A cancelled
        /// token or a disconnect throws out of the wait before the last two lines, leaving proxy
        /// and snapshot status unchanged.
        /// </summary>
        public async Task StopAsync(CancellationToken cancellationToken, bool force = false)
        {
            if (this.Status == RuntimeStatus.Stopped || this.Status == RuntimeStatus.OnExit || this.Status == RuntimeStatus.Undefined)
            {
                return;
            }
            // Assigned before connecting the proxy so a status update signalling the host's end during
            // that connect already completes this wait.
            var localTcs = this.stopTcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);

            await this.InitializeProxyAsync().ConfigureAwait(false);

            using (cancellationToken.Register(() => localTcs.TrySetCanceled()))
            {

                // No proxy means no stop command can be sent, so the wait is completed here
                // instead of waiting for an exit report.
                if (this.runtimeControlProxy == null)
                {
                    this.stopTcs.TrySetResult(null);
                }
                else
                {
                    // Runs on the thread pool; after an ignored transport exception the wait still
                    // ends through an exit report or the disconnect's cancellation.
                    await Task.Run(() => 
                    {
                        try
                        {
                            ((IRuntimeControl)this.runtimeControlProxy)?.InitiateStop(force);
                        }
                        catch (ChannelManagerTransportException)
                        {
                            // ignore because the channel client might be already disconnected
                        }
                    }, cancellationToken).ConfigureAwait(false);
                }
                await localTcs.Task.ConfigureAwait(false);
            }
            // Cleared so a later start or stop reconnects; the snapshot reads Stopped until the
            // next Update replaces it.
            this.runtimeControlProxy = null;
            this.remProject.Status = RemServerRuntimeStatus.Stopped;
        }

        public string Name => this.remProject.ProjectName;

        public string RuntimeVersion => this.remProject.RuntimeVersion;

        public string ProjectDirectory => this.remProject.ProjectDirectory;

        public string VersionString => this.remProject.VersionString;

        public string ProjectKey => this.remProject.ProjectKey;

        public RuntimeStatus Status => this.remProject.Status.ToRuntimeStatus();

        public int ClientCount => this.remProject.ConnectedClients;

        public Guid RuntimeId => this.remProject.RuntimeId;

        public string ProjectType => this.remProject.ProjectType;

        public ProjectFileType ProjectFileType => this.remProject.ProjectFileType.ToProjectFileType();

        public bool AutoStartEnabled => this.remProject.AutostartEnabled;
        public ProjectShutdownMode ShutdownMode => this.remProject.ShutdownMode.ToProjectShutdownMode();

        public bool IsServerDiagnosticDisabled => this.remProject.RuntimeHandling.HasFlag(RemServerManagerRuntimeHandling.ServerDiagnosticDisabled);

        public bool IsConfigurationDisabled => this.remProject.RuntimeHandling.HasFlag(RemServerManagerRuntimeHandling.ConfigurationDisabled);

        public bool IsStopDisabled => this.remProject.RuntimeHandling.HasFlag(RemServerManagerRuntimeHandling.StopDisabled);
        public bool IsOpcUaVisible => this.remProject.RuntimeHandling.HasFlag(RemServerManagerRuntimeHandling.OpcUaVisible);

        public string StartedFrom => this.remProject.StartedFrom;

        public DateTime StartTime => this.remProject.StartTime;

        public bool RunSingleAsClientServer => this.remProject.RunSingleAsClientServer;

        public int HttpPort => this.remProject.HttpPort;

        /// <summary>
        /// A direct enum cast, so it relies on matching numeric values.
        /// </summary>
        public ProjectHostHandling HostHandling => (ProjectHostHandling)this.remProject.HostHandling;

        public string ExecutablePath => this.remProject.ExecutablePath;

        public string UserInterfaceType => this.remProject.UserInterfaceType;

        public bool IsSingleServerProject => this.remProject.IsSingleServerProject;

        /// <summary>
        /// A snapshot for another project name or runtime version is rejected with false and
        /// nothing changes. Changes are measured against the old snapshot before it is replaced,
        /// and events fire afterwards so handlers read new values; for example, clients going from
        /// 2 to 3 raises ClientCountChanged with 3.
        /// </summary>
        internal bool Update(RemServerRuntimeProject project)
        {
            if (project.ProjectName != this.Name || project.RuntimeVersion != this.RuntimeVersion)
            {
                return false;
            }

            var clientChanged = this.ClientCount != project.ConnectedClients;
            var valueChanged = this.Status != project.Status.ToRuntimeStatus();

            this.remProject = project;
            if (clientChanged)
            {
                this.ClientCountChanged?.Invoke(this, this.ClientCount);
            }
            if (valueChanged)
            {
                this.StatusChanged?.Invoke(this, this.Status);
            }
            // TrySetResult makes repeated running or error reports harmless.
            if (project.Status.Error() || project.Status.Running())
            {
                this.tcs?.TrySetResult(this.Status);
            }
            // A stop ends with the host: the runtime's own Stopping and Offline come while its process still runs, the
            // Server Manager reports the end of that process.
            if (project.Status == RemServerRuntimeStatus.ProjectHasExit)
            {
                this.stopTcs?.TrySetResult(null);
            }
            return true;
        }

        /// <summary>
        /// Requires a running project; each call builds a new diagnostics proxy addressed by the
        /// RuntimeId string and connects it over the shared channel with the given token.
        /// </summary>
        public async Task<RuntimeDiagnostic> GetDiagnosticAsync(CancellationToken ct)
        {
            if (!this.remProject.Status.Running())
            {
                throw new InvalidOperationException("The project must be started");
            }
           

            var proxy = await Task.Run(() => ProxyBuilder.CreateProxy<IServerProjectDiagnosticsAsync>(this.RuntimeId.ToString())).ConfigureAwait(false);

            await ((INetCommandServiceClient)proxy).InitializeAsync(this.channelClient,ct);
            return new RuntimeDiagnostic(proxy);

        }
    }
}
