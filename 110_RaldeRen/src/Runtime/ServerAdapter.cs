#region Using

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Mdb;
using RaldeRen.ProjectServerExtension;
using RaldeRen.ProjectServerExtension.Alarm;
using RaldeRen.ProjectServerExtension.Provider;
using RaldeRen.ProjectServerExtension.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Mdb;
using RaldeRen.Runtime.Resources;
using RaldeRen.Runtime.Shared;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;
using RaldeRen.Server;

#endregion Using

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Class ServerAdapter
    /// </summary>
    public partial class ServerAdapter :
        IExtendedAlarmHandling,
        IExtensionsTest,
        IServerAdapterDebugTrace,
        IMdbServerAdapter,
        IServerAdapter,
        IProjectAdapter,
        IStorageHandlerManagerAdapter,
        IVariablesAdapter,
        ILanguageAdapter,
        IAlarmAdapter,
        ITrendAdapter,
        IRecipeAdapter,
        IUserManagementAdapter,
        ILoggingAdapter,
        IAdapterProjectDataBase,
        IRuntimeControlExecution,
        IOwnerChannelCallback,
        IDisposable
    {
        /// <summary>
        /// These constants make up the alarm names built in CreateActiveAlarm.
        /// </summary>
        public const string PraefixAttachedParameterString = "@AlarmSystem.Parameters.Alarms.";
        public const string AlarmSystem = "Systems[AlarmSystem]";
        public const string AlarmSystemParameterPath = "Systems[AlarmSystem].AttachedParameters[";

        private readonly AsyncManualResetEvent communicatorCreated = new AsyncManualResetEvent(false);
        private readonly Dictionary<string, string> currentRecipePaths = new Dictionary<string, string>();
        private Task extensionsInitialized;
        private int systemLcid = 1031;
        private readonly AsyncLockWithQueue startStopLock = new AsyncLockWithQueue();
        private ExtensionManager extensionManager;
        private ProjectServerConfigurationProvider config;
        private IAlarmServerExtension alarmServerExtension;

        private readonly ConcurrentDictionary<Guid, Action<RemRecipeNotesChange[]>> recipeNotesCallback =
            new ConcurrentDictionary<Guid, Action<RemRecipeNotesChange[]>>();

        private readonly CancellationTokenSource cancelationByStopTokenSource = new CancellationTokenSource();
        private volatile bool running;

        /// <summary>The runtime host</summary>
        private readonly IRuntimeHost runtimeHost;

        /// <summary>
        /// The trace source
        /// </summary>
        public static RuntimeAdapterTraceSource TraceSource = new RuntimeAdapterTraceSource(null);

        /// <summary>
        /// Orders historical entries oldest first.
        /// </summary>
        private static readonly IComparer<RemHistoricalLoggingEntry> sortHistoricalLoggingEntriesAscending =
            Comparer<RemHistoricalLoggingEntry>.Create((x, y) => x.Timestamp.CompareTo(y.Timestamp));

        private GlobalProjectInfo globalProjectInfo;
        private string runtimDataDirectory;

        private string serverProjectDirectory;

        private ProjectFileModel.Language[] languages;
        private int recipeFileFormat;
        private int recipeSortMode;
        private IDictionary<string, RecipeExt> recipes;
        private Dictionary<int, Dictionary<string, LocalizableFreeAlarmParameter>> fixedFreeAlarmParameterLookup;
        private RemClientInformation startClientInfo;

        /// <summary>
        /// The client/server communicators
        /// </summary>
        private readonly CommunicatorCollection communicators;

        private volatile RemServerRuntimeStatus runtimeStatus;

        // Shutdown- / reset-handling
        private ProjectShutdownMode shutdownMode;

        private volatile bool isStarted;

        /// <summary>
        /// The cached cache information, is pre-filled where possible to avoid sending too much messages between client and server
        /// </summary>
        private Communicator.StructureInfo[] structureInfo;

        /// <summary>
        /// The English texts are loaded once per process, before any instance is created.
        /// </summary>
        static ServerAdapter()
        {
            ResourceLoader.LoadFromResource("Texts_en-en");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerAdapter"/> class without a runtime host.
        /// </summary>
        public ServerAdapter()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerAdapter"/> class.
        /// </summary>
        /// <param name="runtimeHost">The runtime host.</param>
        public ServerAdapter(IRuntimeHost runtimeHost)
        {
            this.runtimeHost = runtimeHost;
            communicators = new CommunicatorCollection();
            // A ServerTerminated from any communicator stops debugging.
            communicators.ServerTerminated += communicators_ServerTerminated;
            // The stub exists only when a runtime host is given. The host's ChannelManagerClient
            // must be a ChannelManagerClient, or the cast throws, and its client id is used as the
            // stub name.
            this.ServerAdapterStub = this.runtimeHost != null
                ? StubBuilder.CreateStub<IServerAdapter>(this, ((ChannelManagerClient)this.runtimeHost.ChannelManagerClient).ClientInfo.Id.ToString())
                : null;
            if (Server.Communicator.IgnoreInitialCacheValue)
            {
                TraceSource.TraceInformation(RuntimeAdapterTraceGroups.SystemStartup, "IgnoreInitialCacheValue enabled");
            }

            // The constructor blocks until this task completes.
            StopRaldeRenManager().Wait();
        }

        public event EventHandler<EventArgs> Disposed;

        public event EventHandler<EventArgs> ShutdownCompleted;

        public RemServerManagerRuntimeHandling Handling { get; private set; }

        public INetCommandClient ServerAdapterStub { get; }

        public bool ProjectServerExtensionsEnabled { get; private set; }

        public bool IsDisposed { get; private set; }

        internal string ServerProjectName { get; set; }

        /// <summary>
        /// This fixed version is sent as ServerProjectVersion in every start request.
        /// </summary>
        internal string ServerProjectVersion => "703";

        internal int ClientConnectionTimeout { get; set; }


        private void communicators_ServerTerminated(object sender, ServerTerminatedEventArgs e)
        {
            TraceSource.TraceInformation(
                RuntimeAdapterTraceGroups.SystemShutdown,
                $"Server of client '{e.Communicator.Name}({e.Communicator.ClientIdText})[{e.Communicator.AccessMode}]' send ServerTerminated.");
            this.StopDebug();
        }

        public void EnterProject(string serverProjectName, string serverProjectDirectory, int clientConnectionTimeout)
        {
            this.EnterProject(serverProjectName, serverProjectDirectory, null, clientConnectionTimeout);
        }

        public void EnterProject(string serverProjectName, string serverProjectDirectory, string runtimDataDirectory, int clientConnectionTimeout)
        {
            using (TraceSource.GetTracker(RuntimeAdapterTraceGroups.SystemStartup, "RuntimeAdapter.EnterProject - '" + serverProjectDirectory + "'"))
            {
                // Opens the project database named after the project, for example "Plant" gives
                // "Plant.vw7" in the project directory.
                using (var mdb = new FileInfo(Path.Combine(serverProjectDirectory, serverProjectName + ".vw7")).OpenNewDbConnection())
                {
                    var handling = mdb.GetEnumValue<RemServerManagerRuntimeHandling>("config", "VWEManager");
                    // If the config entry is missing, Handling keeps its current value.
                    if (handling.HasValue)
                    {
                        this.Handling = handling.Value;
                    }

                    // A missing value counts as disabled, and any nonzero value enables
                    // extensions.
                    this.ProjectServerExtensionsEnabled = mdb.GetIntValue("config", "ProjectServerExtensionsEnabled").GetValueOrDefault() != 0;
                    if (this.ProjectServerExtensionsEnabled)
                    {
                        // The provider receives the open connection, so it has to be created here,
                        // before the connection is closed.
                        this.InitializeConfigurationProvider(mdb);
                    }

                    // When no data directory is passed, the config DataPath is used. If that is
                    // missing too, the project directory is used.
                    if (string.IsNullOrEmpty(runtimDataDirectory))
                    {
                        runtimDataDirectory = mdb.GetValue("config", "DataPath", serverProjectDirectory);
                    }

                    // Falls back to 1031, the same value as the field initializer. This LCID is
                    // passed with alarm parameters in CreateActiveAlarm.
                    this.systemLcid = mdb.GetIntValue("global", "LCID").GetValueOrDefault(1031);
                    this.fixedFreeAlarmParameterLookup = mdb.GetFreeAlarmParameterLookup();
                    this.languages = mdb.GetLanguages();
                    // Missing recipe settings become 0.
                    this.recipeFileFormat = mdb.GetIntValue("recipe_server", "filemode").GetValueOrDefault();
                    this.recipeSortMode = mdb.GetIntValue("recipe_server", "SortMode").GetValueOrDefault();
                    this.recipes = mdb.GetRecipes<RecipeExt>(RecipeExt.Create, ext => ext.Name, true);
                    mdb.Close();
                }

                this.ServerProjectName = serverProjectName;
                this.ClientConnectionTimeout = clientConnectionTimeout;
                this.serverProjectDirectory = serverProjectDirectory;
                this.runtimDataDirectory = runtimDataDirectory;
                // Every project entry resets the status to Stopped.
                this.runtimeStatus = RemServerRuntimeStatus.Stopped;
                if (this.ProjectServerExtensionsEnabled)
                {
                    // Initialization starts only after all project fields are assigned, because
                    // the extensions may read them.
                    this.InitializeExtensionManager();
                }
            }
        }

        private Task<T> InvokeInCommunicatorAsync<T>(RemClientInformation? clientInfo, Func<Communicator, T> functionToInvoke)
        {
            try
            {
                if (this.communicators.TryGetRunningCommunicator(clientInfo?.ClientId, out var communicator))
                {
                    // The communicator gets the caller's client information before the function
                    // runs, so the call works with the current client data.
                    communicator.ChangeClientInfo(clientInfo);
                    return Task.Run(() => functionToInvoke(communicator));
                }
            }
            catch (Exception e)
            {
                TraceSource.Write(e);
            }

            // Returns null or default when no running communicator exists for the client, or when
            // the lookup throws. This catch does not cover faults inside functionToInvoke; those
            // surface through the returned task.
            return Task.FromResult(default(T));
        }

        private Task<T> InvokeInCommunicator<T>(RemClientInformation clientInfo, Func<Communicator, Task<T>> functionToInvoke)
        {
            try
            {
                if (this.communicators.TryGetRunningCommunicator(clientInfo.ClientId, out var communicator))
                {
                    communicator.ChangeClientInfo(clientInfo);
                    // functionToInvoke runs on the caller's thread until its first await. Only
                    // exceptions thrown synchronously are caught below; later faults stay in the
                    // returned task.
                    return functionToInvoke(communicator);
                }
            }
            catch (Exception e)
            {
                TraceSource.Write(e);
            }

            return Task.FromResult(default(T));
        }

        private T SyncInvokeInCommunicator<T>(RemClientInformation clientInfo, Func<Communicator, T> functionToInvoke)
        {
            try
            {
                if (this.communicators.TryGetRunningCommunicator(clientInfo.ClientId, out var communicator))
                {
                    communicator.ChangeClientInfo(clientInfo);
                    // Exceptions from functionToInvoke are caught and logged, and default(T) is
                    // returned instead.
                    return functionToInvoke(communicator);
                }
            }
            catch (Exception e)
            {
                TraceSource.Write(e);
            }

            return default(T);
        }

        private Task<T> TaskFromCommunicatorResult<T>(RemClientInformation? clientInfo, Func<Communicator, T> functionToInvoke)
        {
            try
            {
                if (this.communicators.TryGetRunningCommunicator(clientInfo?.ClientId, out var communicator))
                {
                    communicator.ChangeClientInfo(clientInfo);
                    // Runs synchronously on the caller's thread and wraps the result in a
                    // completed task.
                    return Task.FromResult(functionToInvoke(communicator));
                }
            }
            catch (Exception e)
            {
                TraceSource.Write(e);
            }

            return Task.FromResult(default(T));
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose() returns to its caller at the first await, so the lock wait, the disposal and
        /// the Disposed event can all finish after Dispose() has returned. Listeners that need to
        /// know disposal is complete should use the Disposed event.
        /// </summary>
        protected virtual async void Dispose(bool disposing)
        {
            if (this.IsDisposed)
            {
                return;
            }

            // Taking the start/stop lock makes disposal wait for any start or stop that is in
            // progress, so communicators are not disposed while they are being used.
            using (await this.startStopLock.LockAsync().ConfigureAwait(false))
            {
                if (disposing)
                {
                    // Communicators are released only on explicit disposal.
                    this.communicators.Dispose();
                }

                this.IsDisposed = true;
            }

            // The global project info is released outside the lock, after IsDisposed is already
            // true.
            if (this.globalProjectInfo != null)
            {
                this.globalProjectInfo.Dispose();
                this.globalProjectInfo = null;
            }

            this.Disposed?.Invoke(this, EventArgs.Empty);
        }

        private void FireShutdownCompleted()
        {
            this.ShutdownCompleted?.Invoke(this, EventArgs.Empty);
        }

        ///////////////////////////// Project Extensions //////////////////////
        private void InitializeConfigurationProvider(OleDbConnection mdb)
        {
            // The provider and manager are created only once, and later calls keep the first
            // instances.
            if (this.extensionManager != null)
            {
                return;
            }

            this.config = new ProjectServerConfigurationProvider(this, mdb);
            this.extensionManager = new ExtensionManager(
                    this.config,
                    this,
                    this.RegisterRuntimeInterfaces);
        }

        private void RegisterRuntimeInterfaces(ExtensionManager.ContainerRegistration containerRegistration)
        {
            containerRegistration.Register<IAlarmAdapter>(this);
            containerRegistration.Register<IVariablesAdapter>(this);
            containerRegistration.Register<ILanguageAdapter>(this);
            containerRegistration.Register<IUserManagementAdapter>(this);
            containerRegistration.Register<ILoggingAdapter>(this);
        }

        private void InitializeExtensionManager()
        {
            // Only the first EnterProject starts initialization. Later calls reuse the stored
            // task.
            if (this.extensionsInitialized != null)
            {
                return;
            }

            // The task is stored, not awaited, so EnterProject returns before the extensions are
            // ready. Its exceptions come out when StartExtensionsAsync awaits it.
            this.extensionsInitialized = this.InitializeExtensionManagerAsync();
        }

        private async Task InitializeExtensionManagerAsync()
        {
            // The configuration provider must be initialized before the extension manager, which
            // was built on it.
            await this.config.InitializeAsync().ConfigureAwait(false);
            await (this.extensionManager?.InitializeAsync() ?? Task.CompletedTask).ConfigureAwait(false);
        }

        private async Task StartExtensionsAsync()
        {
            if (this.extensionManager == null || this.extensionsInitialized == null || this.running)
            {
                return;
            }

            // The flag is set before the first await, so a second call that arrives while this one
            // waits returns early at the check above.
            this.running = true;
            // Waits for the initialization that EnterProject started in the background. Any fault
            // from that initialization is raised here.
            await this.extensionsInitialized.ConfigureAwait(false);
            // The extensions communicator has to exist and its server has to start successfully
            // before any extension is started.
            var extensionInitCommunicator = this.communicators.GetOrAddExtensionsCommunicator();
            var result = await extensionInitCommunicator.StartServerAsync(
                new RemStartProjectSettings
                {
                    AccessMode = this.communicators.ExtensionsClient.AccessMode,
                    ClientProjectName = this.communicators.ExtensionsClient.ProjectName,
                    ClientId = this.communicators.ExtensionsClient.ClientId.ToString(),
                    ClientMachineName = this.communicators.ExtensionsClient.MachineName,
                    ClientProjectVersion = this.communicators.ExtensionsClient.Version,
                    ClientConnectionTimeout = this.ClientConnectionTimeout,
                    ServerProjectName = this.ServerProjectName,
                    ServerProjectVersion = this.ServerProjectVersion
                }).ConfigureAwait(false);

            if (result.Success.IsSucceeded())
            {
                // The configuration is initialized again now that the extensions server runs, and
                // this happens before the extension manager starts.
                await (this.config?.InitializeAsync() ?? Task.CompletedTask).ConfigureAwait(false);
                await this.extensionManager.StartAsync().ConfigureAwait(false);
                // The alarm extension is resolved only after a successful start. If the start
                // fails, the field keeps its previous value.
                this.alarmServerExtension = this.extensionManager.GetExtension<IAlarmServerExtension>();
            }
        }

        private Task ExitExtensionsAsync()
        {
            // Exit is forwarded only if initialization was started.
            return this.extensionManager != null && this.extensionsInitialized != null
                ? this.extensionManager.ExitAsync()
                : Task.CompletedTask;
        }

        private async Task StopExtensionsAsync()
        {
            if (this.extensionManager == null || this.extensionsInitialized == null)
            {
                return;
            }

            // Extensions are stopped before their communicator is removed and disposed, so they
            // never run without one.
            await this.extensionManager.StopAsync().ConfigureAwait(false);

            if (this.communicators.TryRemoveExtensionCommunicator(out var extensionEndCommunicator))
            {
                extensionEndCommunicator.Dispose();
            }
        }

        async Task<ActivatedAlarmsResult> IExtendedAlarmHandling.SetActivatedAlarmsAsync(
            ActiveAlarm[] activeAlarms,
            bool skipHistoricalEntries)
        {
            var com = this.communicators.GetOrAddExtensionsCommunicator();

            // Task.WhenAll keeps the input order, so result i belongs to activeAlarms[i]. An empty
            // array gives an empty result.
            return new ActivatedAlarmsResult(
                await Task.WhenAll(activeAlarms.Select(aa => this.CreateAlarmAsync(com, aa))));
        }

        // Older form of CreateAlarmAsync (ServerAdapter.RecipeMembersAndExtendedAlarms.cs), written against an ActiveAlarm with
        // Number and Values and a Communicator.SetAlarmWithParameter that this version lacks; the
        // alarms are created by CreateAlarmAsync, so this copy is not built.
#if ACTIVE_ALARM_BY_NUMBER
        private Task<ActivatedAlarm> CreateActiveAlarm(Communicator communicator, ActiveAlarm activeAlarm)
        {
            // Builds the name from AlarmSystemParameterPath, "{", PraefixAttachedParameterString,
            // the number and "}". For example, number 17 gives
            // "Systems[AlarmSystem].AttachedParameters[{@AlarmSystem.Parameters.Alarms.17}".
            var name = "Systems[AlarmSystem].AttachedParameters[{@AlarmSystem.Parameters.Alarms." + activeAlarm.Number + @"}";

            communicator.SetAlarmWithParameter(name, activeAlarm.Timestamp, activeAlarm.Values, this.systemLcid);

            // Success is reported for every alarm, whatever SetAlarmWithParameter did.
            return Task.FromResult(new ActivatedAlarm(
                name,
                activeAlarm.Number,
                activeAlarm.State,
                ActivatedAlarmResult.Succeeded,
                activeAlarm.Values));
        }
#endif

        Task<ChangedAlarmsResult> IExtendedAlarmHandling.ChangeActivatedAlarmsAsync(
            AlarmStateInfo[] alarmChanges,
            bool skipHistoricalEntries)
        {
            var com = this.communicators.GetOrAddExtensionsCommunicator();

            // The Select is deferred, so each change is applied to the communicator only when the
            // sequence is enumerated. Any exception for an unknown transition is also raised at
            // that point, not when this method returns.
            return Task.FromResult(new ChangedAlarmsResult(alarmChanges.Select(aa => this.ChangeActivatedAlarm(com, aa))));
        }

        private ChangedAlarm ChangeActivatedAlarm(Communicator communicator, AlarmStateInfo alarmStateInfo)
        {
            // An unknown id gives an UnknownAlarmId result and does not touch the communicator.
            if (!this.Caches.CustomAlarms.TryGetValue(alarmStateInfo.Id, out var alarmDef))
            {
                return ActivatedAlarmExtensions.UnknownAlarmId(alarmStateInfo);
            }

            var state = AlarmState.None;
            var name = alarmDef.Name;

            switch (alarmStateInfo.StateTransition)
            {
                case AlarmStateTransition.None:
                    // With no transition, only the Cleared flag acts. The returned state stays
                    // Unknown either way.
                    if (alarmStateInfo.Cleared)
                    {
                        communicator.ClearAlarm(alarmStateInfo.Id, alarmStateInfo.Timestamp);
                        ExtensionManager.TraceSource.TraceVerbose(
                            ExtensionManagerTraceGroups.Start,
                            $"Cleared alarm with id " +
                            $"{alarmStateInfo.Id}({name}) " +
                            $"group '{alarmDef.GroupFullName}'.");
                    }
                    else
                    {
                        ExtensionManager.TraceSource.TraceVerbose(
                            ExtensionManagerTraceGroups.Start,
                            $"No state changes on alarm with id " +
                            $"{alarmStateInfo.Id}({name}) " +
                            $"group '{alarmDef.GroupFullName}'.");
                    }

                    break;
                case AlarmStateTransition.ToActive:
                    // The alarm is raised without parameter values.
                    communicator.SetAlarm(alarmStateInfo.Id, alarmStateInfo.Timestamp, new object[0], new object[0], new object[0]);
                    ExtensionManager.TraceSource.TraceVerbose(
                        ExtensionManagerTraceGroups.Start,
                        $"Activate alarm with id {alarmStateInfo.Id}({name}) " +
                        $"group '{alarmDef.GroupFullName}'.");
                    state = AlarmState.Active;
                    break;
                // Both acknowledgement kinds send the same acknowledge. They differ only in the
                // state reported back: ActiveAck for a regular ack, InactiveAck for a ready ack.
                case AlarmStateTransition.ActiveToAcknowledged:
                    state = AlarmState.ActiveAck;
                    communicator.AcknowledgeAlarm(alarmStateInfo.Id, alarmStateInfo.Timestamp);
                    ExtensionManager.TraceSource.TraceVerbose(
                        ExtensionManagerTraceGroups.Start,
                        $"Acknowledged alarm with id {alarmStateInfo.Id}({name}) group" +
                        $" '{alarmDef.GroupFullName}'.");
                    break;
                case AlarmStateTransition.InactiveToAcknowledged:
                    state = AlarmState.InactiveAck;
                    communicator.AcknowledgeAlarm(alarmStateInfo.Id, alarmStateInfo.Timestamp);
                    ExtensionManager.TraceSource.TraceVerbose(
                        ExtensionManagerTraceGroups.Start,
                        $"Acknowledged alarm with id {alarmStateInfo.Id}({name}) group " +
                        $"'{alarmDef.GroupFullName}'.");
                    break;
                case AlarmStateTransition.ActiveToInactive:
                // Disappearing and explicit clearing are handled the same way: the alarm is
                // cleared and reported as None.
                case AlarmStateTransition.ActiveAckToInactive:
                    state = AlarmState.None;
                    communicator.ClearAlarm(alarmStateInfo.Id, alarmStateInfo.Timestamp);
                    ExtensionManager.TraceSource.TraceVerbose(
                        ExtensionManagerTraceGroups.Start,
                        $"Cleared alarm with id {alarmStateInfo.Id}({name}) group '{alarmDef.GroupFullName}'.");
                    break;
                default:
                    // Any transition value not listed above throws.
                    throw new ArgumentOutOfRangeException();
            }

            // The name is group and alarm joined by a dot. For example, group "Line1" and alarm
            // "Overheat" give "Line1.Overheat".
            return new ChangedAlarm(
                $"{alarmDef.GroupFullName}.{name}",
                alarmStateInfo.Id,
                state,
                ChangedAlarmResult.Succeeded);
        }

        /// <summary>
        /// Gets the client information of the extensions communicator if project server extensions are enabled.
        /// </summary>
        /// <value>
        /// The extension client information.
        /// </value>
        internal RemClientInformation? ExtensionClientInformation =>
            this.ProjectServerExtensionsEnabled ? this.communicators.ExtensionsClient : (RemClientInformation?)null;

        /// <summary>
        /// The sequence is lazy and reads the runtime host when enumerated, so the adapter must
        /// have been created with a host.
        /// </summary>
        internal IEnumerable<RemSpecialFolderValue> OnGetProjectPathProperties()
        {
            foreach (var environmentDirectory in this.runtimeHost.EnvironmentDirectories)
            {
                yield return environmentDirectory;
            }

            yield return new RemSpecialFolderValue
            {
                SpecialFolder = DirectoryUtil.SpecialFolder.ProjectDir,
                Value = this.serverProjectDirectory
            };
            yield return new RemSpecialFolderValue
            {
                SpecialFolder = DirectoryUtil.SpecialFolder.RuntimeDataDir,
                Value = this.runtimDataDirectory
            };
            yield return new RemSpecialFolderValue
            {
                SpecialFolder = DirectoryUtil.SpecialFolder.GlobalProject,
                Value = this.ServerProjectName
            };
            yield return new RemSpecialFolderValue
            {
                SpecialFolder = DirectoryUtil.SpecialFolder.Delivery,
                Value = this.communicators.ExtensionsClient.Version
            };
        }

        /// <summary>
        /// Initializes the extensions with interface instances used while testing.
        /// </summary>
        /// <param name="alarmServerExtension">The alarm server extension.</param>
        void IExtensionsTest.Init(IAlarmServerExtension alarmServerExtension)
        {
            // Marks initialization as finished, so StartAsync does not wait for an extension
            // manager.
            this.alarmServerExtension = alarmServerExtension;
            this.extensionsInitialized = Task.CompletedTask;
        }

        /// <summary>
        /// Unlike StartExtensionsAsync, this ignores the running flag and starts only the alarm
        /// extension.
        /// </summary>
        async Task<bool> IExtensionsTest.StartAsync()
        {
            this.running = true;
            await this.extensionsInitialized.ConfigureAwait(false);
            var extensionInitCommunicator = this.communicators.GetOrAddExtensionsCommunicator();
            var result = await extensionInitCommunicator.StartServerAsync(
                new RemStartProjectSettings
                {
                    AccessMode = this.communicators.ExtensionsClient.AccessMode,
                    ClientProjectName = this.communicators.ExtensionsClient.ProjectName,
                    ClientId = this.communicators.ExtensionsClient.ClientId.ToString(),
                    ClientMachineName = this.communicators.ExtensionsClient.MachineName,
                    ClientProjectVersion = this.communicators.ExtensionsClient.Version,
                    ClientConnectionTimeout = this.ClientConnectionTimeout,
                    ServerProjectName = this.ServerProjectName,
                    ServerProjectVersion = this.ServerProjectVersion
                }).ConfigureAwait(false);

            if (result.Success.IsSucceeded())
            {
                await (this.alarmServerExtension?.StartAsync(CancellationToken.None) ?? Task.CompletedTask);
                return true;
            }

            return false;
        }

        async Task IExtensionsTest.StopAsync()
        {
            await (this.alarmServerExtension?.StopAsync(CancellationToken.None) ?? Task.CompletedTask);
            if (this.communicators.TryRemoveExtensionCommunicator(out var extensionEndCommunicator))
            {
                extensionEndCommunicator.Dispose();
            }
        }

        Task IExtensionsTest.ExitAsync()
        {
            return Task.CompletedTask;
        }
    }
}
