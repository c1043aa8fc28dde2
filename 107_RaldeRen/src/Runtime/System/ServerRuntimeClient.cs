/*
 * Connects an application to a runtime project hosted by a server, starts that project there, and
 * keeps a set of system managers in step with the connection. A start request builds settings and
 * a ServerProjectConfig, then InternalStartAsync opens a RemoteServerConnection, loads the project
 * under ConnectionLock in TryActivateConnectionAsync, asks the server adapter to start it, starts
 * or resumes the managers and raises ConnectionStateChanged. A Disconnected event drops the
 * connection, marks the client Suspended and suspends the managers; a later start of the same
 * project name and version resumes them. Server calls go through ServerAdapter, which is null
 * until a load has succeeded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using RaldeRen.Async;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.Interop.Win32;
using RaldeRen.PDBLink;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.System.Alarm;
using RaldeRen.Runtime.System.DataAccess;
using RaldeRen.Runtime.System.Diagnostics;
using RaldeRen.Runtime.System.Language;
using RaldeRen.Runtime.System.Logging;
using RaldeRen.Runtime.System.Recipe;
using RaldeRen.Runtime.System.Storage;
using RaldeRen.Runtime.System.Trend;
using RaldeRen.Runtime.System.UserManagement;
using RaldeRen.RuntimeManagement;

using DebugTraceLevel = RaldeRen.Diagnostics.DebugTraceLevel;
using ServerDescriptor = RaldeRen.RuntimeManagement.RemServerRuntimeProject;
using RaldeRen.Project;

namespace RaldeRen.Runtime.System
{
    /// <summary>
    /// Client to be embedded into application runtime with RaldeRen Server e.g. viewers.
    /// </summary>
    public sealed class ServerRuntimeClient : RuntimeClientBase, IServerRuntimeClient
    {

        /// <summary>
        /// Static, so every client instance writes to the same trace source.
        /// </summary>
        internal static readonly RuntimeSystemTraceSource TraceSource = new RuntimeSystemTraceSource();
        private static readonly Regex StripTextKeyRegex = new Regex("(?<=^@)([^:]+:)?(?<TextType>\\[[^\\]]+\\]\\.)?", RegexOptions.Compiled);

        /// <summary>
        /// Stopped is the default value, so a new client starts out Stopped. Starting and Started
        /// make a second start either return the cached result or throw. Suspended is set on
        /// disconnect and lets a start of the same project resume the managers.
        /// </summary>
        enum ClientState
        {
            Stopped,
            Starting,
            Started,
            Suspended,
        }

        /// <summary>
        /// Serves single-key text lookups in GetServerTextObjectsAsync; lookups with several keys
        /// go to the adapter directly.
        /// </summary>
        private readonly GetLocalizedTextObjectsDeferrer getLocalizedTextObjectsDeferrer;

        /// <summary>
        /// InternalStartAsync reads this to decide whether to reject a start, return the cached
        /// start info, start fresh or resume.
        /// </summary>
        private ClientState state;

        /// <summary>
        /// Taken synchronously with Lock and asynchronously with LockAsync around every read of
        /// Connection through ServerAdapter and around activation and teardown.
        /// </summary>
        protected readonly AsyncLock ConnectionLock = new AsyncLock();
        /// <summary>
        /// True only after the server has reported a successful load. IsConnected requires it as
        /// well as a live connection, so ServerAdapter stays null until the load succeeds.
        /// </summary>
        protected volatile  bool IsLoadSucceeded;
        /// <summary>
        /// The constructor already creates the managers, so the first fresh start uses that set.
        /// Every later fresh start recreates them because StopAsync has disposed them.
        /// </summary>
        private bool isInitialStart = true;
        /// <summary>
        /// Drives IsRunning. It is set from the client's own start result, updated by
        /// ServerProjectChanged events, and reset to Stopped by StopAsync.
        /// </summary>
        private RemServerRuntimeStatus latestRuntimeStatus;
        /// <summary>
        /// Returned again when a start of the project that is already starting or started is
        /// repeated. HandleServerProjectChanged keeps its Status current.
        /// </summary>
        private RemProjectStartInfo latestProjectStartInfo;
        /// <summary>
        /// Found in the server's project list while connecting; Unknown when no project there
        /// matches the settings.
        /// </summary>
        private ProjectFileType projectFileType;
        /// <summary>
        /// The exclusive scheduler of a pair with concurrency 1 runs one task at a time, so
        /// functions queued by ExecuteServerAdapterFunctionAsync never overlap.
        /// </summary>
        private readonly TaskFactory exclusiveTaskFactory =
            new TaskFactory(
                new ConcurrentExclusiveSchedulerPair(TaskScheduler.Default, 1).ExclusiveScheduler);


        /// <summary>
        /// Default constructor initializes System Managers with default managers. Managers could be changed in after calling this constructor.
        /// </summary>
        public ServerRuntimeClient()
        {
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, "Instantiating new server runtime client");

            // The deferrer keeps this client so that its lookups can go through this client's
            // connection.
            getLocalizedTextObjectsDeferrer = new GetLocalizedTextObjectsDeferrer(this)
            {
                MinDefer = 20, MaxDefer = 200
            };

            // Managers exist from construction on, so callers can replace them before the first
            // start. That first fresh start keeps this set (see isInitialStart).
            CreateSystemManagers();
        }

        /// <summary>
        /// Settings for the application; can only be set before running application
        /// </summary>
        public override ClientSettings Settings { get; protected set; }

        /// <summary>
        /// Returns the configuration this client was started with.
        /// </summary>
        public ServerProjectConfig Configuration { get; private set; }
        /// <summary>
        /// Set to true when a load succeeds in TryActivateConnectionAsync and back to false on
        /// disconnect or Dispose. ReloadProject does nothing while it is false.
        /// </summary>
        public bool ReloadProjectEnabled { get; private set; }

        #region Remoting

        /// <summary>
        /// Connection to server which will be/is used by this client instance.
        /// </summary>
        private RemoteServerConnection Connection { get; set; }

        /// <summary>
        /// Gets the IChannelManagerClient which is used for remote communications with a server.
        /// </summary>
        public AsyncChannelClient ChannelClient => Connection?.Client;

        /// <summary>
        /// A connection alone is not enough: the project must also have loaded on it.
        /// </summary>
        internal bool IsConnected => (Connection?.IsConnected ?? false) && IsLoadSucceeded;

        /// <summary>
        /// Reads the connection under the synchronous ConnectionLock. Yields null when there is no
        /// connection or when no load has succeeded.
        /// </summary>
        internal IServerAdapter ServerAdapter => ExecuteWithCurrentConnection(
            (RemoteServerConnection serverConnection) =>
            {
                return !IsLoadSucceeded
                    ? null
                    : serverConnection.ServiceClientProxy;
            });

        #endregion

        /// <summary>
        /// latestRuntimeStatus can come from the start result or from a server event, whichever
        /// arrived last.
        /// </summary>
        public override bool IsRunning => IsConnected && latestRuntimeStatus == RemServerRuntimeStatus.Running;
        public override string ProjectName => Configuration?.ServerProjectName;

        /// <summary>
        /// Reports Unknown whenever the channel is not connected, even if a file type was found
        /// earlier.
        /// </summary>
        public ProjectFileType ProjectFileType =>
            !(ChannelClient?.IsConnected ?? false)
            ? ProjectFileType.Unknown
            : projectFileType;

        /// <summary>
        /// Holds ConnectionLock for the whole call, so the connection cannot be swapped or cleared
        /// while connectionFunc runs. Returns default(TRes), which is null for reference types,
        /// when there is no connection.
        /// </summary>
        public TRes ExecuteWithCurrentConnection<TRes>(Func<RemoteServerConnection, TRes> connectionFunc)
        {
            using (ConnectionLock.Lock())
            {
                if (Connection is null)
                {
                    return default;
                }

                return connectionFunc(Connection);
            }
        }

        /// <summary>
        /// First asks the server to shut the project down, but only when connected, then tears down
        /// locally. Exceptions from the teardown are written to the console and not rethrown, and
        /// state becomes Stopped in every case.
        /// </summary>
        public override async Task StopAsync()
        {
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, "Stopping project '{0}'", Settings?.ProjectName);
            try
            {
                if (IsConnected)
                {
                    try
                    {
                        // Any failure of the remote shutdown is swallowed so that the local
                        // teardown below still runs.
                        var result = await ServerAdapter.ShutdownAsync(Settings.GetClientInformation())
                            .ConfigureAwait(false);
                        TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, "ShutdownAsync result: '{0}'", result);
                        Console.WriteLine("shutdown complete: {0}", result);
                    }
                    catch
                    {
                        // ignore
                    }
                }

                // Managers and the connection are torn down under the lock, so a concurrent
                // TryActivateConnectionAsync sees either the old connection or none. Setting the
                // status to Stopped makes IsRunning false until a new status event arrives.
                using (await ConnectionLock.LockAsync())
                {
                    DisposeSystemManagers();
                    IsLoadSucceeded = false;
                    Connection?.Dispose();
                    Connection = null;
                    latestRuntimeStatus = RemServerRuntimeStatus.Stopped;
                    return;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("!! ServerRuntimeClient.Stop: {0}", ex.Message);
                return;
            }

            finally
            {
                // Runs even when the teardown threw, so a new start is never blocked by a stop
                // that failed.
                state = ClientState.Stopped;
            }
        }

        /// <summary>
        /// Passes CancellationToken.None to the overload below.
        /// </summary>
        internal Task<RemProjectStartInfo> StartWithWebAccessModeAsync(
            string projectName,
            string runtimeVersion,
            string machineName = null,
            bool isViewer = false,
            string serverName = null,
            int serverPort = 7100
        )
        {
            return StartWithWebAccessModeAsync(projectName, runtimeVersion, machineName,
                isViewer, serverName, serverPort, CancellationToken.None);
        }

        /// <summary>
        /// Works like StartAsync, but uses the web access modes and passes machineName into the
        /// client information.
        /// </summary>
        internal Task<RemProjectStartInfo> StartWithWebAccessModeAsync(
            string projectName,
            string runtimeVersion,
            string machineName = null,
            bool isViewer = false,
            string serverName = null,
            int serverPort = 7100,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Settings come from the project name. The LCID is set to 1031, the same value the
            // LanguageManager is created with.
            var settings = projectName.GetSettingsFromRegistry();
            settings.InitializeClientInformation(isViewer ? ClientAccessMode.WebView : ClientAccessMode.WebFull, machineName: machineName);
            settings.CurrentLcid = 1031;

            return InternalStartAsync(settings, new ServerProjectConfig
            {
                ServerProjectName = projectName,
                ServerProjectVersion = runtimeVersion,
                ServerMachine = serverName,
                ServerPort = serverPort,
            }, cancellationToken);

        }

        /// <summary>
        /// isViewer selects the Viewer access mode instead of Full. Settings and configuration are
        /// replaced only inside InternalStartAsync, once the state checks have passed.
        /// </summary>
        public override Task<RemProjectStartInfo> StartAsync(
            string projectName,
            string runtimeVersion,
            CancellationToken cancellationToken = default(CancellationToken),
            bool isViewer = false,
            string serverName = null,
            int serverPort = 7100)
        {
            var settings = projectName.GetSettingsFromRegistry();
            settings.InitializeClientInformation(isViewer ? ClientAccessMode.Viewer : ClientAccessMode.Full);
            settings.CurrentLcid = 1031;

            return InternalStartAsync(settings, new ServerProjectConfig
            {
                ServerProjectName = projectName,
                ServerProjectVersion = runtimeVersion,
                ServerMachine = serverName,
                ServerPort = serverPort
            }, cancellationToken);

        }

        /// <summary>
        /// Connects, loads and starts the project, then starts or resumes the managers. Returns
        /// null when activation was refused, the load info when the load failed, or the start info
        /// otherwise. A StopAsync runs when the server refuses the start, when a manager fails, or
        /// on cancellation.
        /// </summary>
        private async Task<RemProjectStartInfo> InternalStartAsync(
            ClientSettings settings,
            ServerProjectConfig serverProjectConfig,
            CancellationToken cancellationToken)
        {
            Guard.ThrowIfArgumentNull(nameof(ClientSettings), settings);
            Guard.ThrowIfArgumentNull(nameof(ServerProjectConfig), serverProjectConfig);

            cancellationToken.ThrowIfCancellationRequested();

            // Repeating the same project is harmless. If "P"/"1.0" is Started, another start of
            // "P"/"1.0" returns the cached start info, while "Q"/"1.0" throws
            // InvalidOperationException. While still Starting, the cached value may be null or may
            // be from an earlier run.
            if (state == ClientState.Starting || state == ClientState.Started)
            {
                if (Configuration?.ServerProjectName == serverProjectConfig.ServerProjectName &&
                    Configuration?.ServerProjectVersion == serverProjectConfig.ServerProjectVersion)
                {
                    return latestProjectStartInfo;
                }

                var errorMsg = $"Other project ({ProjectName}(V{Configuration?.ServerProjectVersion})) has already been started by this instance.";

                TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, errorMsg);
                throw new InvalidOperationException(errorMsg);
            }

            // This must be worked out before Configuration is overwritten below. It is true only
            // after a disconnect, and only if the name and version are the same as before.
            bool isResuming = state == ClientState.Suspended &&
                              Configuration?.ServerProjectName == serverProjectConfig.ServerProjectName && Configuration?.ServerProjectVersion == serverProjectConfig.ServerProjectVersion;

            // Both must be set before connecting, because CreateRuntimeConnectionAsync and
            // TryActivateConnectionAsync read them.
            Settings = settings;
            Configuration = serverProjectConfig;

            state = ClientState.Starting;

            try
            {
                RemProjectStartInfo projectStartInfo = null;
                var startedWithDisconnectException = false;
                // A pass is repeated each time it ends in NetCommandsServerDisconnectException,
                // and each pass opens a fresh connection.
                do
                {
                    var loadResult = await CreateRuntimeConnectionAsync(cancellationToken).ConfigureAwait(false);

                    // A failed load goes back to the caller as it is, so the caller can read its
                    // Status.
                    if (loadResult != null && !loadResult.Status.LoadSucceeded())
                    {
                        TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, "Failed to load project");
                        return loadResult;
                    }

                    // Null means TryActivateConnectionAsync refused the new connection because
                    // another one was already current.
                    if (loadResult == null)
                    {
                        return null;
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                    try
                    {
                        try
                        {
                            projectStartInfo = await StartServerProjectAsync().ConfigureAwait(false);
                        }
                        catch (NetCommandsServerDisconnectException e)
                        {
                            // The connection is dropped so that the next pass can activate a new
                            // one. The continue goes to the loop condition, which is now true.
                            Connection?.Dispose();
                            Connection = null;
                            startedWithDisconnectException = true;
                            continue;
                        }

                        startedWithDisconnectException = false;
                        // The server may refuse the start; that path is handled by the else branch
                        // below.
                        if (projectStartInfo.StartProjectSucceeded())
                        {
                            state = ClientState.Started;
                            latestProjectStartInfo = projectStartInfo;
                            // The own start tells the runtime status (IsRunning) before the Server Manager's event does.
                            latestRuntimeStatus = projectStartInfo.Status;
                            // A fresh start reports Connected. A successful resume changes this to
                            // Reconnected.
                            var connectionState = ConnectionState.Connected;

                            // The managers were only suspended by OnDisconnected, so they are
                            // resumed instead of recreated. If any manager fails, the client is
                            // stopped and the successful start info is still returned.
                            if (isResuming)
                            {
                                // system manager suspend/resume

                                if (!await InvokeOnAllSystemManagersAsync(sm => sm.ResumeAsync()).ConfigureAwait(false))
                                {
                                    await StopAsync().ConfigureAwait(false);
                                    return projectStartInfo;
                                }

                                connectionState = ConnectionState.Reconnected;
                            }
                            else
                            {
                                // After a StopAsync the manager references are null, so every
                                // fresh start other than the first builds a new set.
                                if (!isInitialStart)
                                {
                                    CreateSystemManagers();
                                }
                                isInitialStart = false;

                                // If any manager fails to start, the client is stopped completely
                                // while the server-side start info is still returned.
                                if (!await InvokeOnAllSystemManagersAsync(sm => sm.StartAsync(cancellationToken)).ConfigureAwait(false))
                                {
                                    await StopAsync().ConfigureAwait(false);
                                    return projectStartInfo;
                                }
                            }

                            // A cancellation here is caught below, which stops the client before
                            // rethrowing.
                            cancellationToken.ThrowIfCancellationRequested();
                            ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs
                            {
                                State = connectionState,
                                Server = Configuration?.ServerProjectName
                            });

                        }
                        else
                        {
                            // The server refused the start. The local connection is torn down and
                            // the refusal is returned.
                            await StopAsync().ConfigureAwait(false);
                            return projectStartInfo;
                        }
                    }
                    catch (NetCommandsServerDisconnectException e)
                    {
                        Connection?.Dispose();
                        Connection = null;
                        startedWithDisconnectException = true;
                    }
                    catch (SecurityException e)
                    {
                        Connection?.Dispose();
                        Connection = null;
                        throw;
                    }
                } while (startedWithDisconnectException);

                cancellationToken.ThrowIfCancellationRequested();
                return projectStartInfo;
            }
            catch (OperationCanceledException e)
            {
                await StopAsync().ConfigureAwait(false);
                throw;
            }
            catch (Exception e)
            {
                // Other errors only log and reset the state; the connection and managers are left
                // as they are.
                TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeSystemTraceGroups.Client,
                    $"Exception occurred while starting project: {e}");
                state = ClientState.Stopped;
                throw;
            }

            finally
            {
                // A resume that did not reach Started leaves the client Suspended, so a later
                // start resumes it again.
                if (isResuming && state != ClientState.Started)
                {
                    state = ClientState.Suspended;
                }
            }
        }

        /// <summary>
        /// Does not connect. It marks design time, builds a fresh set of managers and always
        /// completes with true.
        /// </summary>
        public override Task<bool> StartDesignAsync(string projectName, string runtimeVersion)
        {
            isDesignTime = true;
            CreateSystemManagers();
            return Task.FromResult(true);
        }

        #region Texts

        /// <summary>
        /// Get client/server texts for localizable text keys without a server alias.
        /// </summary>

        public override Task<RemLocalizedTextObject[]> GetClientTextObjectsAsync(int lcid, IEnumerable<string> localizableTextKeys)
        {
            // Client texts are looked up like server texts with no alias.
            return GetServerTextObjectsAsync(null, lcid, localizableTextKeys);
        }

        /// <summary>
        /// Get server texts for localizable text keys.
        /// </summary>
        public override async Task<RemLocalizedTextObject[]> GetServerTextObjectsAsync(string serverAlias, int lcid, IEnumerable<string> localizableTextKeys)
        {
            // Null and empty keys pass through unchanged. Other keys lose their prefix and bracket
            // segment through StripTextKeyRegex and are then mapped to a full key.
            var textKeys = localizableTextKeys?.Select(localizableTextKey =>
            {
                if (string.IsNullOrEmpty(localizableTextKey))
                {
                    return localizableTextKey;
                }

                var textType = StripTextKeyRegex.Match(localizableTextKey).Groups["TextType"].Value;
                var textKey = StripTextKeyRegex.Replace(localizableTextKey, string.Empty);
                // The key resolves with TextGroupTypes.None, whatever its TextType segment. If
                // resolution fails, the stripped key is used unchanged.
                return TextGroupConverter.TryGetFullTextKey(textKey, TextGroupTypes.None, out var fullTextKey) ? fullTextKey : textKey;
            }).ToArray();

            // A null or empty key list gives an empty array. A single key goes through the
            // deferrer, but a null key yields a one-element array holding null. Several keys go in
            // one adapter call; with no adapter, ExecuteServerAdapterFunction returns a null task,
            // which ?? turns into a null result.
            switch (textKeys?.Length ?? 0)
            {
                case 0:
                    return Array.Empty<RemLocalizedTextObject>();
                case 1:
                    return new[] { textKeys[0] == null ? null : await getLocalizedTextObjectsDeferrer.GetLocalizedTextObjectAsync(textKeys[0], lcid).ConfigureAwait(false) };
                default:
                    return await (ExecuteServerAdapterFunction((adapter, ci) => adapter.GetLocalizedTextObjectsAsync(ci, lcid, textKeys))
                        ?? Task.FromResult<RemLocalizedTextObject[]>(null)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Yields null when no adapter is available or when the server returns no values; otherwise
        /// it yields the first value.
        /// </summary>
        public override async Task<object> GetServerValueAsync(int lcid, string localizableTextKey)
        {
            var textObjects = await (ExecuteServerAdapterFunction((adapter, ci) => adapter.GetLocalizedValuesAsync(ci, LanguageManager.CurrentLcid, new[] { localizableTextKey }))
                ?? Task.FromResult<object[]>(null)).ConfigureAwait(false);

            return textObjects?.FirstOrDefault();
        }

        #endregion

        private void OnRuntimeServerDisconnected(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds a connection to the configured project with MaxReconnects set to 0 on the
        /// communication settings. OnDisconnected is subscribed here, and ClearRemoteConnection
        /// removes it again.
        /// </summary>
        protected RemoteServerConnection CreateRemoteConnection(string serverMachineName, int port)
        {
            var communicationSettings = Configuration.GetCommunicationSettings();
            communicationSettings.MaxReconnects = 0;

            var connection = new RemoteServerConnection(
                Settings.ClientInfoId,
                serverMachineName,
                port,
                communicationSettings,
                Configuration.ServerProjectName,
                Configuration.ServerProjectName,
                Configuration.ServerProjectVersion);

            connection.Disconnected += OnDisconnected;

            return connection;
        }

        /// <summary>
        /// Disposes any earlier set first, so it can be called again. The two LanguageManager
        /// handlers re-raise LCID changes as this client's LanguageChanging and LanguageChanged
        /// events, carrying the new LCID.
        /// </summary>
        protected override void CreateSystemManagers()
        {
            DisposeSystemManagers();

            LanguageManager = new LanguageManager(this, 1031);
            VariableManager = new VariableManager(this);
            AlarmManager = new AlarmManager(this);
            UserManager = new UserManager(this);
            TrendManager = new TrendManager(this);
            LoggingManager = new LoggingManager(this);
            RecipeManager = new RecipeManager(this);
            StorageHandlerManager = new StorageHandlerManager(this);

            LanguageManager.LcidChanging += (sender, e) => LanguageChanging?.Invoke(this, e.NewLCID);
            LanguageManager.LcidChanged += (sender, e) => LanguageChanged?.Invoke(this, e.NewLCID);
        }

        /// <summary>
        /// Calls TryDispose on the language, variable, alarm, user and trend managers, then clears
        /// all eight manager references. InternalStartAsync therefore recreates the managers before
        /// the next fresh start.
        /// </summary>
        private void DisposeSystemManagers()
        {
            LanguageManager.TryDispose();
            VariableManager.TryDispose();
            AlarmManager.TryDispose();
            UserManager.TryDispose();
            TrendManager.TryDispose();

            RecipeManager = null;
            TrendManager = null;
            AlarmManager = null;
            LanguageManager = null;
            LoggingManager = null;
            UserManager = null;
            VariableManager = null;
            StorageHandlerManager = null;
        }

        /// <summary>
        /// Removes only the OnDisconnected subscription and does not dispose the connection;
        /// callers dispose it themselves. A null connection is ignored.
        /// </summary>
        protected void ClearRemoteConnection(RemoteServerConnection connectionToClear)
        {
            if (connectionToClear is null)
            {
                return;
            }

            connectionToClear.Disconnected -= OnDisconnected;
        }

        /// <summary>
        /// Connects at once, with no delay, to the configured machine and port.
        /// </summary>
        private Task<RemLoadProjectInformation> CreateRuntimeConnectionAsync(CancellationToken ct)
        {
            var connection = CreateRemoteConnection(Configuration.ServerMachine, Configuration.ServerPort);

            return ConnectToServerAsync(connection, TimeSpan.Zero, ct);
        }

        /// <summary>
        /// A non-zero taskDelay waits first, and that wait can be cancelled. The connection is then
        /// initialized, subscribed to project changes, used to look up the file type, and finally
        /// activated. Only the load info is returned, and it is null when activation was refused.
        /// </summary>
        protected async Task<RemLoadProjectInformation> ConnectToServerAsync(RemoteServerConnection connection, TimeSpan taskDelay, CancellationToken ct)
        {
            if (taskDelay != TimeSpan.Zero)
            {
                await Task.Delay(taskDelay, ct).ConfigureAwait(false);
            }
            
            await connection.InitializeServerManagerAsync("urn:TORREREL:SybeRen:Client:RuntimeSystem", ct).ConfigureAwait(false);
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, "Connection to Server Manager established");

            ct.ThrowIfCancellationRequested();

            // Lets HandleServerProjectChanged keep latestRuntimeStatus current for this
            // connection.
            connection.ServerProjectManager.ServerProjectChanged += HandleServerProjectChanged;

            // Matches on the name and version in Settings, the same test as IsMatchingProject.
            var project = connection.ServerProjectManager.GetServerProjects().FirstOrDefault(pro => pro.ProjectName == Settings.ProjectName && pro.RuntimeVersion == Settings.ProjectVersion);
            projectFileType = project?.ProjectFileType ?? ProjectFileType.Unknown;

            var loadRes = await TryActivateConnectionAsync(connection, ct).ConfigureAwait(false);
            return loadRes.Item2;
        }

        /// <summary>
        /// Ignores events for other projects or versions and events that repeat the known status.
        /// Otherwise it updates the cached status and the cached start info, then raises
        /// RuntimeStatusChanged.
        /// </summary>
        private void HandleServerProjectChanged(object sender, RemServerRuntimeProjectChangedEventArgs e)
        {
            if (e?.Project.ProjectName != Configuration?.ServerProjectName ||
                e?.Project?.RuntimeVersion != Configuration?.ServerProjectVersion)
            {
                return;
            }

            if (latestRuntimeStatus == e.Project.Status)
            {
                return;
            }

            latestRuntimeStatus = e.Project.Status;

            if (!(latestProjectStartInfo is null))
            {
                latestProjectStartInfo.Status = e.Project.Status;
            }

            RuntimeStatusChanged?.Invoke(this, e.Project.Status);
        }

        /// <summary>
        /// Requires a loaded project, since IsConnected includes IsLoadSucceeded; otherwise it
        /// throws InvalidOperationException. Used by both InternalStartAsync and
        /// ReloadProjectAsync.
        /// </summary>
        private async Task<RemProjectStartInfo> StartServerProjectAsync()
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("not connected to runtime");
            }
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, $"Starting server ({Configuration.ServerProjectName}) via ServerAdapater..");
            var projectStartInfo = await ServerAdapter.StartServerAsync(Settings.GetClientInformation()).ConfigureAwait(false);
            TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, "Server started via ServerAdapater");

            return projectStartInfo;
        }

        private void HandleRuntimeServerDisconnected(object sender, EventArgs e)
        {
        }


        private void OnReconnected(object sender, EventArgs e)
        {
            OnHandleReconnected(sender as RemoteServerConnection);
        }

        /// <summary>
        /// Skips the reload when a project is already loaded. Otherwise it starts ReloadProject,
        /// which is async void and so runs on without being awaited.
        /// </summary>
        private void OnHandleReconnected(RemoteServerConnection connection)
        {
            if (IsLoadSucceeded)
            {
                return;
            }

            ReloadProject();
        }

        /// <summary>
        /// Only one connection can be current. If one already exists, the new one is refused with
        /// (false, null), and the caller keeps ownership of it. Otherwise the new connection
        /// becomes current and the project is loaded on it while the lock is held.
        /// </summary>
        protected async Task<Tuple<bool, RemLoadProjectInformation>> TryActivateConnectionAsync(RemoteServerConnection connection, CancellationToken ct)
        {
            if (connection is null)
            {
                return Tuple.Create<bool, RemLoadProjectInformation>(false, null);
            }

            using (await ConnectionLock.LockAsync().ConfigureAwait(false))
            {
                if (Connection is not null)
                {
                    TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeSystemTraceGroups.Client, $"Cannot change current connection '{Connection.ServerMachine}' to '{connection.ServerMachine}': while server '{Configuration?.Name ?? string.Empty}' is connected!");
                    return Tuple.Create<bool, RemLoadProjectInformation>(false, null);
                }

                TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, "### SetCurrentConnection");

                // Assigned before the load and kept even if the load fails, so ReloadProjectAsync
                // can retry the load on the same connection.
                Connection = connection;
                var loadResult = await connection.LoadProjectWithFullResultAsync(Settings.GetClientInformation(), ct).ConfigureAwait(false);
                // The load result is read as a RemProjectStartInfo to get at its Status.
                IsLoadSucceeded = ((RemProjectStartInfo)loadResult).Status.LoadSucceeded();

                if (IsLoadSucceeded)
                {
                    // A failed load leaves ReloadProjectEnabled unchanged rather than setting it
                    // to false.
                    ReloadProjectEnabled = true;
                }
                TraceSource.WriteLine(IsLoadSucceeded ? DebugTraceLevel.Verbose : DebugTraceLevel.Warning, RuntimeSystemTraceGroups.Client, $"load project status: {((RemProjectStartInfo)loadResult).Status}");
                return Tuple.Create(IsLoadSucceeded, (RemLoadProjectInformation)loadResult);
            }
        }

        /// <summary>
        /// Like TryActivateConnectionAsync, but it only installs the connection and does not load
        /// anything, so IsLoadSucceeded keeps its value.
        /// </summary>
        protected async Task<bool> TrySetCurrentConnectionAsync(RemoteServerConnection connection)
        {
            if (connection is null)
            {
                return false;
            }

            using (await ConnectionLock.LockAsync().ConfigureAwait(false))
            {
                if (Connection is not null)
                {
                    TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeSystemTraceGroups.Client, $"Cannot change current connection '{Connection.ServerMachine}' to '{connection.ServerMachine}': while server '{Configuration?.Name ?? string.Empty}' is connected!");
                    return false;
                }

                TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, "### SetCurrentConnection");

                Connection = connection;
                return true;
            }
        }

        /// <summary>
        /// Clearing the flag under the lock makes IsConnected false and ServerAdapter null for
        /// every later reader.
        /// </summary>
        internal void ClearRuntime()
        {
            using (ConnectionLock.Lock())
            {
                IsLoadSucceeded = false;
            }
        }

        /// <summary>
        /// This is an async void event handler. The state becomes Suspended first, so a later start
        /// of the same project resumes instead of starting fresh. The connection is unsubscribed
        /// and disposed under the lock, the managers are suspended, and Lost is reported.
        /// </summary>
        private async void OnDisconnected(object sender, EventArgs e)
        {
            state = ClientState.Suspended;

            ReloadProjectEnabled = false;

            using (await ConnectionLock.LockAsync().ConfigureAwait(false))
            {
                ClearRemoteConnection(Connection);
                Connection?.Dispose();
                Connection = null;
            }

            ClearRuntime();
            // The null-conditional call lets a manager that has already been cleared produce a
            // null task, which counts as a failure; the overall result is ignored here.
            await InvokeOnAllSystemManagersAsync(sm => sm?.SuspendAsync()).ConfigureAwait(false);

            try
            {
                // Exceptions thrown by subscribers are swallowed so that the handler always
                // completes.
                this.ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs
                {
                    State = ConnectionState.Lost,
                    Server = Configuration?.ServerProjectName
                });
            }
            catch
            {
                // keep it running
            }
        }

        /// <summary>
        /// This is async void and runs in the background. It waits Configuration.ReconnectDelay,
        /// then reloads, and any exception is only traced.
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
                await ReloadProjectAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeSystemTraceGroups.Client, "!!! ReloadProject:" + ex);
            }
        }

        /// <summary>
        /// Loads the project again on the existing connection under the lock. It returns null if a
        /// project is already loaded or there is no connection. After a successful load it starts
        /// the project and resumes the managers. The load result is returned even when the start
        /// fails.
        /// </summary>
        protected async Task<RemLoadProjectInformation> ReloadProjectAsync()
        {
            RemLoadProjectInformation loadResult;
            using (await ConnectionLock.LockAsync().ConfigureAwait(false))
            {
                if (IsLoadSucceeded)
                {
                    TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, "!!! ReloadProjectAsync Project already loaded.");
                    return null;
                }

                if (Connection is null)
                {
                    TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeSystemTraceGroups.Client, "!!! ReloadProjectAsync this.Connection == null");
                    return null;
                }

                loadResult = await Connection.LoadProjectWithFullResultAsync(Settings.GetClientInformation(), CancellationToken.None).ConfigureAwait(false);
                IsLoadSucceeded = ((RemProjectStartInfo)loadResult).Status.LoadSucceeded();

                if (!IsLoadSucceeded)
                {
                    TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeSystemTraceGroups.Client, loadResult.ToString());
                }
            }

            if (IsLoadSucceeded)
            {
                try
                {
                    // This runs after the lock is released, because StartServerProjectAsync
                    // reaches ServerAdapter, which takes ConnectionLock again.
                    var result = await StartServerProjectAsync();
                    if (result.StartProjectSucceeded())
                    {
                        TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, "Successfully restarted server.");
                        await InvokeOnAllSystemManagersAsync(sm => sm.ResumeAsync()).ConfigureAwait(false);
                        this.ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs
                        {
                            State = ConnectionState.Reconnected,
                            Server = Configuration?.ServerProjectName
                        });
                    }
                    else
                    {
                        TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeSystemTraceGroups.Client,$"Failed to restart server: {result?.Success}");
                    }
                }
                catch (Exception ex)
                {
                    TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeSystemTraceGroups.Client, "Exception in Reconnect Event" + ex);
                }
            }

            return loadResult;
        }

        private async Task<bool> InvokeOnAllSystemManagersAsync(Func<ISystemManager, Task> func)
        {
            // A null manager, a null task or an exception each count as a failure and are logged.
            // OperationCanceledException is rethrown, so the WhenAll below ends in cancellation.
            async Task<bool> InvokeWithErrorHandling(ISystemManager systemManager)
            {
                try
                {
                    if (systemManager is null)
                    {
                        return false;
                    }

                    var task = func(systemManager);
                    if (task is null)
                    {
                        return false;
                    }

                    await task.ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeSystemTraceGroups.Client, $"Exception occurred in system manager '{systemManager?.GetType().Name ?? "null"}': {ex.Message}");
                    TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Client, $"Exception occurred in system manager '{systemManager?.GetType().Name ?? "null"}': {ex}");
                    if (ex is OperationCanceledException)
                    {
                        throw;
                    }

                    return false;
                }

                return true;
            }

            // All six managers run at the same time, and every one runs even if another fails.
            // Logging and storage managers are not included. The result is true only if all six
            // succeed.
            var results = await Task.WhenAll(InvokeWithErrorHandling(LanguageManager as ISystemManager), InvokeWithErrorHandling(VariableManager), InvokeWithErrorHandling(AlarmManager), InvokeWithErrorHandling(UserManager), InvokeWithErrorHandling(TrendManager), InvokeWithErrorHandling(RecipeManager)).ConfigureAwait(false);

            // For example, five successes and one failed resume give false, and the caller then
            // stops the client.
            return results.All(r => r);
        }

        #region ExecuteOnServerAdapter

        /// <summary>
        /// Runs func on the caller's thread and lets its exceptions propagate. With no adapter it
        /// returns default(TResult), which is null for a Task result, so callers add their own
        /// fallback.
        /// </summary>
        public TResult ExecuteServerAdapterFunction<TResult>(Func<IServerAdapter, RemClientInformation, TResult> func)
        {
            if (ServerAdapter is null)
            {
                return default(TResult);
            }

            return func(ServerAdapter, Settings.GetClientInformation());
        }

        /// <summary>
        /// func runs on the exclusive scheduler, one call at a time. HideScheduler makes tasks
        /// created inside func use the default scheduler. RunContinuationsAsynchronously stops
        /// awaiting code from running inline on the exclusive scheduler.
        /// </summary>
        public Task<TResult> ExecuteServerAdapterFunctionAsync<TResult>(Func<IServerAdapter, RemClientInformation, TResult> func)
        {
            if (ServerAdapter is null)
            {
                return Task.FromResult(default(TResult));
            }

            return exclusiveTaskFactory.StartNew(() => func(ServerAdapter, Settings.GetClientInformation()), TaskCreationOptions.HideScheduler | TaskCreationOptions.RunContinuationsAsynchronously);
        }

        /// <summary>
        /// Does nothing when no adapter is available, and exceptions from action propagate.
        /// </summary>
        public void ExecuteServerAdapterAction(Action<IServerAdapter, RemClientInformation> action)
        {
            if (ServerAdapter is null)
            {
                return;
            }

            action(ServerAdapter, Settings.GetClientInformation());
        }

        public bool SafeExecuteServerAdapterAction(Action<IServerAdapter, RemClientInformation> action)
        {
            return SafeExecuteServerAdapterAction(action, out _);
        }

        /// <summary>
        /// Returns false without calling action when not connected. When action throws, it returns
        /// false and hands out the exception, which is null in every other case.
        /// </summary>
        protected bool SafeExecuteServerAdapterAction(Action<IServerAdapter, RemClientInformation> action, out Exception exception)
        {
            exception = null;

            if (!IsConnected)
            {
                return false;
            }

            try
            {
                action(ServerAdapter, Settings.GetClientInformation());
                return true;
            }
            catch (Exception e)
            {
                exception = e;
            }

            return false;
        }

        public bool SafeExecuteServerAdapterFunction<TResult>(Func<IServerAdapter, RemClientInformation, TResult> func, out TResult result)
        {
            return SafeExecuteServerAdapterFunction<TResult>(func, out result, out _);
        }

        /// <summary>
        /// result stays default(TResult) unless func completes. As with the action version, false
        /// means either not connected or a thrown exception, and exception tells the two apart.
        /// </summary>
        public bool SafeExecuteServerAdapterFunction<TResult>(Func<IServerAdapter, RemClientInformation, TResult> func, out TResult result, out Exception exception)
        {
            result = default(TResult);
            exception = null;

            if (!IsConnected)
            {
                return false;
            }

            try
            {
                result = func(ServerAdapter, Settings.GetClientInformation());
                return true;
            }
            catch (Exception e)
            {
                exception = e;
            }

            return false;
        }

        

        #endregion

        /// <summary>
        /// Compares against Settings, as the lookup in ConnectToServerAsync does, rather than
        /// against Configuration.
        /// </summary>
        private bool IsMatchingProject(RemServerRuntimeProject pro)
        {
            return pro.ProjectName == Settings.ProjectName && pro.RuntimeVersion == Settings.ProjectVersion;
        }

        /// <summary>
        /// Unlike StopAsync, this sends no shutdown to the server. It only stops the client
        /// locally, disposes the managers, disables reloading, and unsubscribes and disposes the
        /// connection under the lock.
        /// </summary>
        public void Dispose()
        {
            state = ClientState.Stopped;
            DisposeSystemManagers();
            ReloadProjectEnabled = false;

            using (ConnectionLock.Lock())
            {
                ClearRemoteConnection(Connection);
                Connection?.Dispose();
                Connection = null;
            }
        }

        /// <summary>
        /// Raised with Connected after a fresh start, Reconnected after a resume or reload, and
        /// Lost on disconnect.
        /// </summary>
        public override event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        public override event EventHandler<int> LanguageChanging;
        public override event EventHandler<int> LanguageChanged;
        /// <summary>
        /// Raised only by HandleServerProjectChanged, and only when the status of the configured
        /// project actually changes.
        /// </summary>
        public event EventHandler<RemServerRuntimeStatus> RuntimeStatusChanged;
    }


}
