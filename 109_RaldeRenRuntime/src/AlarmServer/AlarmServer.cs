/*
 * Runs the alarm module of the runtime: it builds a tree and flat lookup lists of alarm group and
 * alarm instances from the enabled configured groups, then lets callers activate, acknowledge,
 * clear and query alarms by full name, numeric id or filter clauses. Alarm state changes are
 * queued by SendActivatedAlarmChange and drained by a throttled task, which pushes them to every
 * registered client handler, removes cleared alarms and updates the active-alarm count system
 * variable. The lifecycle runs create (build instances and throttler), init (resolve services and
 * storage handlers, start groups), activate (write initial watch status values), then exit (stop
 * groups, dispose handlers). Client handlers are keyed by client id and dropped on unregister or
 * disconnect.
 */
namespace RaldeRen.Runtime.AlarmServer
{
    using Filter;
    using RaldeRen.Runtime.Internals;
    using RaldeRen.Runtime.Internals.Extensions;
    using RaldeRen.Runtime.AlarmServer.Internals;
    using Language;
    using LanguageServer;
    using LoggingServer;
    using ProjectFileModel;
    using ProjectFileModel.Internals;
    using RemoteService;
    using RuntimeManagement;
    using SqlFileStorage;
    using StorageServer;
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using VariableServer;
    using RaldeRen.Runtime.Shared;
    using RaldeRen.Runtime.ClauseBuilder;
    using RaldeRen.Runtime.Filter;
    using RaldeRen.Diagnostics;
    using RaldeRen.SystemLogging;
    

    /// <summary>
    /// Server module that also acts as the storage handler owner for its own archive and receives
    /// client disconnect callbacks so stale change handlers can be removed.
    /// </summary>
    public class AlarmServer : RuntimeServerWithLogAsync<AlarmSystem, AlarmSystemTraceGroups, AlarmsLoggingEventManager>, IAlarmServer, IServerWithStorageHandler, IClientDisconnectedCallback {
        private IStorageHandlerManager storageHandlerManager;
        private SystemVariables systemVariables;
        /// <summary>
        /// Created in OnCreateAsync, so it is null before that; SendActivatedAlarmChange uses a
        /// null-conditional call for that reason.
        /// </summary>
        private ThrottledTaskHandler fireAlarmChangeTask;
        /// <summary>
        /// Filled in OnInitAsync: first the module's own handler, then any handlers borrowed from
        /// the logging server. The order matters because GetDefaultStorageHandlerName returns the
        /// first entry.
        /// </summary>
        private readonly List<IAlarmsStorageHandler> alarmsStorageHandlers = new List<IAlarmsStorageHandler>();
        /// <summary>
        /// Holds only the root groups; child groups live in their parent's Groups list. Start, stop
        /// and status collection iterate these roots.
        /// </summary>
        private readonly AlarmGroupInstanceList alarmGroupInstances = new AlarmGroupInstanceList();
        /// <summary>
        /// Every enabled group at any depth, used to find a group by full name when custom alarms
        /// are created.
        /// </summary>
        private readonly FlatAlarmGroupInstanceList flatAlarmGroupInstances = new FlatAlarmGroupInstanceList();
        /// <summary>
        /// Every created alarm instance at any depth; its count sizes ActivatedAlarmFactory, and it
        /// is the lookup for configured alarms by name or id.
        /// </summary>
        private readonly FlatAlarmInstanceList flatAlarmInstances = new FlatAlarmInstanceList();
        /// <summary>
        /// Guards only reads and writes of the systemVariables reference, not the work done with
        /// the variables themselves.
        /// </summary>
        private readonly object sysVarLock = new object();
        /// <summary>
        /// Maps a client id to the callback that receives batches of alarm state changes.
        /// </summary>
        private readonly ConcurrentDictionary<string, Action<RemAlarmStateInfo[]>> alarmChangHandlers = new ConcurrentDictionary<string, Action<RemAlarmStateInfo[]>>();
        /// <summary>
        /// Pending pairs of an activated alarm and its new state, enqueued from any thread and
        /// drained in bulk by FireAlarmChanges.
        /// </summary>
        private readonly ConcurrentQueue<(ActivatedAlarm, RemAlarmStateInfo)> activatedAlarmChanges = new ConcurrentQueue<(ActivatedAlarm, RemAlarmStateInfo)>();
        /// <summary>
        /// Cache of one storable class definition per alarm class, filled lazily by
        /// GetStorableClassDefinition.
        /// </summary>
        private readonly ConcurrentDictionary<AlarmClass, StorableClassDefinition> storableClassDefinitions = new ConcurrentDictionary<AlarmClass, StorableClassDefinition>();

        public AlarmServer()
            : base(RemRaldeRenServers.AlarmServer, "RaldeRen 7 Server Module for active Alarms and historical Alarms", new Version(1, 0)) {
            ActivatedAlarms = new FlatActivatedAlarmList(flatAlarmInstances);
        }

        internal IVariableConnectionManager StateVariableConnectionManager { get; private set; }

        internal FlatActivatedAlarmList ActivatedAlarms { get; }

        internal ILanguageServer LanguageServer { get; private set; }

        internal int SystemLcid { get; private set; }

        protected override async Task<RemServerRuntimeStatus> OnCreateAsync() {
            // The throttler must exist before any alarm can enqueue a change. Each run of
            // FireAlarmChanges flushes the whole queue, so all changes that piled up before a run
            // go out as one batch.
            fireAlarmChangeTask = new ThrottledTaskHandler(FireAlarmChanges, 0, System.Config.SendAlarmChangeDelay);
            ObjectService.RegisterObject<IAlarmServer>(this);
            // Starts the recursive build at the configured root groups with no parent, so the
            // results land in alarmGroupInstances.
            CreateAlarmGroupInstances(System.AlarmGroups, null);
            // Must follow instance creation because the factory is initialized from the number of
            // alarm instances just built.
            ActivatedAlarmFactory.Initialize(flatAlarmInstances.Count);
            SystemLcid = System.GetSystemLcid();
            return RemServerRuntimeStatus.Loaded;
        }

        /// <summary>
        /// Depth-first build of the instance tree. A disabled group is skipped together with all of
        /// its alarms and subgroups, because the recursion is never reached. Example: enabled root
        /// A with disabled child B that holds C gives only A in the root and flat lists. Alarm
        /// instances that the factory returns as null are left out of both the group and the flat
        /// list.
        /// </summary>
        private void CreateAlarmGroupInstances(AlarmGroupCollection alarmGroupCollection, AlarmGroupInstance parent) {
            Guard.ThrowIfArgumentNull(nameof(alarmGroupCollection), alarmGroupCollection);
            foreach (var alarmGroup in alarmGroupCollection) {
                if (!alarmGroup.Enabled) {
                    TraceSource.TraceVerbose(AlarmSystemTraceGroups.CreateAlarm, $"Skip disabled alarm group {alarmGroup.GetFullName()}.");
                    continue;
                }
                var newAlarmGroup = new AlarmGroupInstance(alarmGroup, parent, this);
                if (parent == null)
                    alarmGroupInstances.Add(newAlarmGroup);
                else
                    parent.Groups.Add(newAlarmGroup);
                flatAlarmGroupInstances.Add(newAlarmGroup);
                foreach (var alarmDef in alarmGroup.Alarms) {
                    if (!alarmDef.Enabled) {
                        TraceSource.TraceVerbose(AlarmSystemTraceGroups.CreateAlarm, $"Skip disabled alarm {alarmDef.Name} of group {alarmGroup.GetFullName()}.");
                        continue;
                    }
                    var alarmInstance = AlarmInstance.CreateNewAlarmInstance(alarmDef, newAlarmGroup, System);
                    if (alarmInstance != null) {
                        newAlarmGroup.Alarms.Add(alarmInstance);
                        flatAlarmInstances.Add(alarmInstance);
                    }
                }
                CreateAlarmGroupInstances(alarmGroup.AlarmGroups, newAlarmGroup);
            }
        }

        private void SendAlarmChanges(RemAlarmStateInfo[] changesToSend) {
            // Snapshot of the handlers, so clients can register or unregister while a batch is
            // being sent.
            var registeredClients = alarmChangHandlers.ToArray(); // clone registered clients and do not lock the collection while updating clients
            // Nothing is sent when no client is registered or the batch is empty.
            if (registeredClients.Length == 0 || changesToSend.Length == 0) {
                return;
            }
            TraceSource.TraceVerbose(AlarmSystemTraceGroups.SendChangedAlarms, $"Sending {changesToSend.Length} alarm changes to Clients.");
            foreach (var registeredClient in registeredClients) {
                // A failing client callback is traced and does not stop delivery to the remaining
                // clients.
                try {
                    registeredClient.Value(changesToSend);
                } catch (Exception exception) {
                    TraceSource.TraceVerbose(AlarmSystemTraceGroups.SendChangedAlarms, $"Exception occurred while sending alarm changes to client '{registeredClient.Key}': {exception}");
                }
            }
        }

        /// <summary>
        /// Reads the reference under the lock, then runs the action outside it. Until OnInitAsync
        /// resolves the variables, or if they are not registered, the action is silently skipped.
        /// </summary>
        private void SystemVariablesInvoke(Action<SystemVariables> action) {
            SystemVariables systemVars;
            lock (sysVarLock) {
                systemVars = systemVariables;
            }
            if (systemVars == null) {
                return;
            }
            action(systemVars);
        }

        /// <summary>
        /// Inits all Variable Connections.
        /// </summary>
        protected override async Task<RemServerRuntimeStatus> OnInitAsync() {
            // Any of these services may be missing; only the variable connection manager is
            // required for a successful init.
            LanguageServer = ObjectService.GetObject<ILanguageServer>();
            StateVariableConnectionManager = ObjectService.GetObject<IVariableConnectionManager>();
            storageHandlerManager = ObjectService.GetObject<IStorageHandlerManager>();
            lock (sysVarLock) {
                systemVariables = ObjectService.GetObject<SystemVariables>();
            }

            // The module's own archive handler is created first, with this server as owner, so it
            // becomes the default storage handler.
            if (storageHandlerManager != null) {
                var archiveHandler = await storageHandlerManager.CreateStorageHandlerAsync<IAlarmsStorageHandler>(this, System.StorageHandlerConfiguration).ConfigureAwait(false);
                alarmsStorageHandlers.Add(archiveHandler);
            }

            // Without the connection manager init stops here with ErrorOnStarting: logging
            // handlers are not added and no group is started.
            if (StateVariableConnectionManager == null) {
                TraceSource.WriteLine(DebugTraceLevel.Error, AlarmSystemTraceGroups.Initialization, "StateVariableConnectionManager is not available.");
                return RemServerRuntimeStatus.ErrorOnStarting;
            }

            // ---------------------> start more complex initializations
            if (System.Config.StoreToLogging && storageHandlerManager != null) {
                // Logging archives are only borrowed when the logging server also implements
                // IServerModule, because its Name is needed to look up handlers.
                var loggingServer = ObjectService.GetObject<ILoggingServer>();
                var logServer = loggingServer as IServerModule;
                if (logServer != null) {
                    var storageHandlerNames = System.Config.LoggingArchiveNames?.ToArray();
                    // Configured archive names take precedence; a null or empty list falls back to
                    // all handler names registered for the logging server.
                    if (storageHandlerNames == null || storageHandlerNames.Length == 0) {
                        storageHandlerNames = storageHandlerManager.GetStorageHandlerNames(logServer.Name);
                    }
                    foreach (var storageHandlerName in storageHandlerNames) {
                        var archiveHandler = await storageHandlerManager.GetStorageHandler<IAlarmsStorageHandler>(logServer.Name, storageHandlerName).ConfigureAwait(false);
                        // Names that do not resolve to an alarms storage handler are skipped.
                        if (archiveHandler != null) {
                            alarmsStorageHandlers.Add(archiveHandler);
                        }
                    }
                }
            }

            // A group that throws while starting marks the result as ErrorOnStarting, but the
            // remaining groups are still started.
            var startedStatus = RemServerRuntimeStatus.Running;
            foreach (var alarmGroup in alarmGroupInstances) {
                try {
                    await alarmGroup.StartAsync().ConfigureAwait(false);
                } catch (Exception exception) {
                    TraceSource.Write(exception);
                    startedStatus = RemServerRuntimeStatus.ErrorOnStarting;
                }
            }
            // handle acknowledge reset for single acknowledge alarms
            SystemVariablesInvoke(
                systemVars => {
                    // The write action is only installed when the AcknowledgeReset variable is
                    // enabled.
                    if (!systemVars.AcknowledgeReset.Enabled) {
                        return;
                    }
                    systemVars.AcknowledgeReset.SetWriteAction(
                        reset => {
                            // Only a true write triggers a reset, which covers all activated
                            // alarms. Once the reset task ends, whatever its outcome, the variable
                            // is written back to false, so the next true write is seen as a new
                            // request.
                            if (!reset) {
                                return;
                            }
                            ResetAcknowledgedAlarmsAsync(ServerSideConstants.UserInfo, null).ContinueWith(
                                t => systemVars.AcknowledgeReset.SetValue(false));
                        });
                });
            return startedStatus;
        }

        /// <summary>
        /// Adds all Alarm Group Watch Status Variables to the StateManager.
        /// </summary>
        protected override async Task<RemServerRuntimeStatus> OnActivateAsync(CancellationToken cancellation) {
            // Collects variable full names with their initial integer values from each root group,
            // so they can be written in one call.
            var watchStatusVariables = new ConcurrentDictionary<string, int>();
            foreach (var alarmGroup in alarmGroupInstances) {
                alarmGroup.AddStatusVariables(watchStatusVariables);
            }
            // Cancellation is checked after collecting and before any value is written.
            cancellation.ThrowIfCancellationRequested();
            // The write is skipped when no group supplied a status variable.
            if (watchStatusVariables.Count > 0) {
                // Initial values
                await StateVariableConnectionManager.SetVariableValuesAsync(
                    watchStatusVariables.Select(
                        varVal => new RemValueWithFullName {
                            VariableFullName = varVal.Key,
                            Value = varVal.Value,
                            ChangeSource = RemChangeSources.Alarm
                        })).ConfigureAwait(false);
            }
            return RemServerRuntimeStatus.Running;
        }

        /// <summary>
        /// Stops all alarm groups and disposes the storage handlers.
        /// </summary>
        protected override async Task<RemServerRuntimeStatus> OnExitAsync() {
            // Groups are stopped one after another before the storage handlers are disposed; only
            // handlers that implement IDisposable are disposed.
            foreach (var alarmGroup in alarmGroupInstances) {
                await alarmGroup.StopAsync().ConfigureAwait(false);
            }

            foreach (var alarmsStorageHandler in alarmsStorageHandlers) {
                (alarmsStorageHandler as IDisposable)?.Dispose();
            }

            return RemServerRuntimeStatus.OnExit;
        }

        /// <summary>
        /// Only enqueues and nudges the throttler, so it returns at once. A change queued before
        /// the throttler exists stays in the queue until a later run flushes it.
        /// </summary>
        internal Task SendActivatedAlarmChange(ActivatedAlarm activatedAlarm, RemAlarmStateInfo alarmStateInfo) {
            TraceSource.TraceVerbose(AlarmSystemTraceGroups.SendNewAlarms | AlarmSystemTraceGroups.SendChangedAlarms, $"Enqueue Alarm Change {activatedAlarm.GetFullName()} {alarmStateInfo.GetType().Name} {alarmStateInfo.State} {alarmStateInfo.Timestamp:O}");
            activatedAlarmChanges.Enqueue((activatedAlarm, alarmStateInfo));
            fireAlarmChangeTask?.Run(null);
            return Task.CompletedTask;
        }

        private async Task FireAlarmChanges() {
            // Takes every pending pair. State changes are sent first; cleared alarms are then
            // removed and their removal results go out as a second batch.
            var currentChanges = activatedAlarmChanges.FlushToArray();
            SendAlarmChanges(currentChanges.Select(status => status.Item2).ToArray());
            // Only alarms from this batch that are flagged ToClear are removed.
            var clearedAlarms = await RemoveClearedAlarmsAsync(currentChanges.Select(status => status.Item1).Where(alarm => alarm.ToClear).ToArray()).ConfigureAwait(false);
            SendAlarmChanges(clearedAlarms);
            // update Active Alarms Variable
            try {
                SystemVariablesInvoke(
                    systemVars => {
                        systemVars.ActiveAlarms.SetValue(ActivatedAlarms.Count);
                    });
            } catch (Exception exception) {
                TraceSource.TraceException(AlarmSystemTraceGroups.SendChangedAlarms, exception.ToString());
            }
        }

        /// <summary>
        /// The setter writes the config and reports the change only when the value differs, so
        /// assigning the current value raises no change notification.
        /// </summary>
        public string HistoricalLoggingArchiveName {
            get {
                return System.Config.HistoricalLoggingArchiveName;
            }
            set {
                if (System.Config.HistoricalLoggingArchiveName != value) {
                    System.Config.HistoricalLoggingArchiveName = value;
                    RuntimeObjects.Change(System.Config, nameof(AlarmConfig.HistoricalLoggingArchiveName), value);
                }
            }
        }

        /// <summary>
        /// Alarms already flagged ToClear are excluded; this is also the initial snapshot sent to a
        /// newly registered client.
        /// </summary>
        public Task<RemAlarmStateInfo[]> GetActiveAlarmsAsync() {
            return Task.FromResult(
                ActivatedAlarms
                    .Where(actAla => !actAla.ToClear)
                    .Select(
                        activeAlarm => activeAlarm.ToRemActiveAlarm(false)).ToArray());
        }

        /// <summary>
        /// Returns 0 on any failure: unknown group full name, unknown class, no free custom id, or
        /// an activation that does not succeed. SingleOrDefault throws if two groups share a full
        /// name. The id tuple's first item is the numeric key and its second is the name written
        /// back into the definition.
        /// </summary>
        public async Task<uint> CreateAlarmAsync(ExecutingUserInfo stateChangeInfo, RemCustomAlarm customAlarm) {
            var alarmGroup = flatAlarmGroupInstances.SingleOrDefault(grp => grp.GroupDefinition.GetFullName() == customAlarm.AlarmDefinition.GroupFullName);
            if (alarmGroup == null) {
                TraceSource.TraceError(AlarmSystemTraceGroups.CreateAlarm, $"Invalid alarm group '{customAlarm.AlarmDefinition.GroupFullName}'");
                return 0u;
            }
            var alarmClass = System.AlarmClasses.GetValueOrDefault(customAlarm.AlarmDefinition.Class);
            if (alarmClass == null) {
                TraceSource.TraceError(AlarmSystemTraceGroups.CreateAlarm, $"Invalid alarm class '{customAlarm.AlarmDefinition.Class}'");
                return 0u;
            }
            if (!ActivatedAlarmFactory.TryGetCustomAlarmId(customAlarm, out var id)) {
                TraceSource.TraceError(AlarmSystemTraceGroups.CreateAlarm, $"Failed to create unique alarm id'{customAlarm.AlarmDefinition.Name}'");
                return 0u;
            }

            customAlarm.AlarmDefinition.Name = id.Item2;

            // GetOrAdd reuses an activated alarm that already exists for this id instead of
            // creating a second one.
            var activatedAlarm = ActivatedAlarms.GetOrAdd(
                id.Item1, customId => ActivatedAlarmFactory.CreateNewActivatedAlarm(
                    customId, customAlarm.AlarmDefinition, alarmGroup, alarmClass));

            if (await activatedAlarm.ActivateAsync(customAlarm.Timestamp, stateChangeInfo, ActivatedAlarmFactory.GetNextActivationIndex(), customAlarm.ParameterValues).ConfigureAwait(false)) {
                return activatedAlarm.AlarmId;
            }

            return 0u;
        }

        /// <summary>
        /// Each cleared custom alarm's id is released before removal is attempted. Removals run
        /// concurrently, and null results (alarms not removed) are dropped from the returned batch.
        /// </summary>
        private async Task<RemAlarmStateInfo[]> RemoveClearedAlarmsAsync(ActivatedAlarm[] clearedAlarms) {
            var removeCleared = clearedAlarms.Select(
                async alarm => {
                    if (alarm.IsCustomAlarm) {
                        ActivatedAlarmFactory.RemoveCustomAlarmId(alarm.GetFullName());
                    }
                    return await alarm.RemoveIfClearedAsync(false).ConfigureAwait(false);
                });
            return (await TaskEx.WhenAll(removeCleared).ConfigureAwait(false)).Where(r => r != null).ToArray();
        }

        /// <summary>
        /// The result list gets entries only for failed items; successful items add nothing. The
        /// array is returned only when something failed, otherwise it is null. Example: three
        /// inputs where the second has an unknown class give [InvalidAlarmClass] and Succeeded
        /// false, while the first and third are still applied.
        /// </summary>
        public async Task<RemActivatedAlarmsResult> SetActivatedAlarmsAsync(RemAlarmStateInfo[] activatedAlarms, ExecutingUserInfo stateChangeInfo, bool skipHistoricalEntries) {
            var results = new List<RemActivatedAlarmSuccess>();
            var failure = false;

            foreach (var newActivatedAlarm in activatedAlarms) {
                ActivatedAlarm activatedAlarm;
                // An id that is already active is reported as out of date, and its state is not
                // overwritten.
                if (ActivatedAlarms.Contains(newActivatedAlarm.ID)) {
                    results.Add(RemActivatedAlarmSuccess.AlarmsNotUpToDate);
                    failure = true;
                } else if (newActivatedAlarm is RemCustomAlarm customAlarm) {
                    // For custom alarms the class is checked before the group, the reverse of the
                    // order in CreateAlarmAsync, which decides which error code is reported when
                    // both are invalid.
                    var alarmClass = System.AlarmClasses.GetValueOrDefault(customAlarm.AlarmDefinition.Class);
                    if (alarmClass == null) {
                        results.Add(RemActivatedAlarmSuccess.InvalidAlarmClass);
                        failure = true;
                        continue;
                    }
                    var alarmGroup = flatAlarmGroupInstances.SingleOrDefault(grp => grp.GroupDefinition.GetFullName() == customAlarm.AlarmDefinition.GroupFullName);
                    if (alarmGroup == null) {
                        results.Add(RemActivatedAlarmSuccess.InvalidAlarmGroup);
                        failure = true;
                        continue;
                    }
                    if (!ActivatedAlarmFactory.TryGetCustomAlarmId(customAlarm, out var id)) {
                        results.Add(RemActivatedAlarmSuccess.InvalidAlarmId);
                        failure = true;
                        continue;
                    }
                    customAlarm.AlarmDefinition.Name = id.Item2;
                    activatedAlarm = ActivatedAlarms.GetOrAdd(id.Item1, customId => ActivatedAlarmFactory.CreateNewActivatedAlarm(customId, customAlarm.AlarmDefinition, alarmGroup, alarmClass));
                    await activatedAlarm.SetInitialState(newActivatedAlarm, stateChangeInfo, skipHistoricalEntries).ConfigureAwait(false);
                } else {
                    // A non-custom alarm must match the id of a configured alarm instance; the
                    // activated alarm is created with a null argument before its initial state is
                    // applied.
                    if (flatAlarmInstances.TryGetIndex(newActivatedAlarm.ID, out var index)) {
                        activatedAlarm = await flatAlarmInstances[index].CreateUserActivatedAlarmAsync(null).ConfigureAwait(false);
                    } else {
                        results.Add(RemActivatedAlarmSuccess.InvalidAlarmId);
                        failure = true;
                        continue;
                    }
                    await activatedAlarm.SetInitialState(newActivatedAlarm, stateChangeInfo, skipHistoricalEntries).ConfigureAwait(false);
                }
            }
            return new RemActivatedAlarmsResult {
                ActivatedAlarmSuccesses = failure ? results.ToArray() : null, Succeeded = !failure
            };
        }

        public Task<RemChangedAlarmsResult> ChangeActivatedAlarmsAsync(RemAlarmStateInfo[] alarmChanges, ExecutingUserInfo stateChangeInfo, bool skipHistoricalEntries) {
            var results = new List<RemChangedAlarmSuccess>();
            var failure = false;

            return Task.FromResult(
                new RemChangedAlarmsResult {
                    ChangedAlarmSuccesses = results.ToArray(), Succeeded = failure
                });
        }

        /// <summary>
        /// CallerMemberName fills in the calling public method's name for the trace. An unknown
        /// name returns false and the function is never invoked.
        /// </summary>
        private async Task<bool> InvokeOnAlarmFullName(string fullAlarmName, Func<ActivatedAlarm, Task<bool>> alarmFunction, [CallerMemberName] string alarmFunctionName = "") {
            if (!ActivatedAlarms.TryGetValue(fullAlarmName, out var alarm)) {
                TraceSource.WriteLine(DebugTraceLevel.Warning, AlarmSystemTraceGroups.CallAlarmFunction, $"Invoke function {alarmFunctionName} on alarm failed. Alarm {fullAlarmName} does not exist!");
                return false;
            }
            return await alarmFunction(alarm).ConfigureAwait(false);
        }

        /// <summary>
        /// Same as the full-name variant but keyed by numeric id, with an extra info trace on every
        /// call.
        /// </summary>
        private async Task<bool> InvokeOnAlarmId(uint id, Func<ActivatedAlarm, Task<bool>> alarmFunction, [CallerMemberName] string alarmFunctionName = "") {
            TraceSource.WriteLine(DebugTraceLevel.Info, AlarmSystemTraceGroups.CallAlarmFunction, $"Call function on alarm with id {id}");
            if (!ActivatedAlarms.TryGetValue(id, out var alarm)) {
                TraceSource.WriteLine(DebugTraceLevel.Warning, AlarmSystemTraceGroups.CallAlarmFunction, $"Invoke function {alarmFunctionName} on alarm failed. Alarm {id} does not exist!");
                return false;
            }
            return await alarmFunction(alarm).ConfigureAwait(false);
        }

        /// <summary>
        /// Applies the function to all alarms that match the clauses, excluding alarms whose class
        /// requires single acknowledge. The result is true if any alarm returned true, and every
        /// matching alarm is still called because each call is awaited before the OR. Example:
        /// results false, true, false give true.
        /// </summary>
        private async Task<bool> InvokeSelectedAlarmFunction(RemClause[] clauses, Func<ActivatedAlarm, Task<bool>> alarmFunction) {
            TraceSource.WriteLine(DebugTraceLevel.Info, AlarmSystemTraceGroups.CallAlarmFunction, $"Call function on alarms with {ClauseBuilder.SqlFormatter.ToSqlString(clauses)}");
            var executableClauses = clauses?.ToExecutableClauses<HistoricalAlarmColumns>().ToArray();
            var functionResult = false;
            var matchingAlarms = ActivatedAlarms
                .Where(alarm => !alarm.Class.SingleAcknowledge && executableClauses.Matches(alarm)) // send it only to matching alarms
                .ToArray(); // do not lock alarm collection while updating the alarms
            foreach (var alarm in matchingAlarms.Where(a => !a.Class.SingleAcknowledge)) {
                // Each call runs first, then its result is combined, so one true result does not
                // skip the later alarms.
                var currentResult = functionResult;
                var alarmResult = await alarmFunction(alarm).ConfigureAwait(false);
                functionResult = currentResult || alarmResult;
            }
            return functionResult;
        }

        /// <summary>
        /// Acknowledges one alarm by full name; returns false when no activated alarm has that
        /// name.
        /// </summary>
        public Task<bool> AcknowledgeAlarmAsync(string fullAlarmName, DateTime timestamp, string alarmText, ExecutingUserInfo stateChangeInfo) {
            return InvokeOnAlarmFullName(fullAlarmName, alarm => alarm.AcknowledgeAsync(timestamp, alarmText, stateChangeInfo));
        }

        /// <summary>
        /// Acknowledges one alarm by numeric id; returns false when no activated alarm has that id.
        /// </summary>
        public Task<bool> AcknowledgeAlarmAsync(uint ID, DateTime timestamp, string alarmText, ExecutingUserInfo stateChangeInfo) {
            return InvokeOnAlarmId(ID, alarm => alarm.AcknowledgeAsync(timestamp, alarmText, stateChangeInfo));
        }

        /// <summary>
        /// Bulk acknowledge passes no alarm text and goes through the same single-acknowledge
        /// exclusion as other filtered calls.
        /// </summary>
        public Task<bool> AcknowledgeAlarmsAsync(ExecutingUserInfo stateChangeInfo, DateTime timestamp, RemClause[] clauses) {
            return InvokeSelectedAlarmFunction(clauses, alarm => alarm.AcknowledgeAsync(timestamp, null, stateChangeInfo));
        }

        /// <summary>
        /// Calls ResetAcknowledgedAsync on each activated alarm concurrently and completes when all
        /// of them have finished.
        /// </summary>
        public Task ResetAcknowledgedAlarmsAsync(ExecutingUserInfo stateChangeInfo, RemClause[] filterClauses) {
            return TaskEx.WhenAll(ActivatedAlarms.Select(alarm => alarm.ResetAcknowledgedAsync(stateChangeInfo)));
        }

        /// <summary>
        /// Resolution order: an existing activated alarm with this name; else a configured instance
        /// that is not value-driven, activated with an empty suffix; else a name of the form
        /// base#suffix. Example: "Motor#2" uses instance "Motor" with suffix "2", while "A#B#C"
        /// splits into three parts and returns false. Returns true once ActivateAsync has been
        /// awaited, whatever it returned.
        /// </summary>
        public async Task<bool> SetAlarmAsync(string alarmName, DateTime timestamp, ExecutingUserInfo stateChangeInfo, IEnumerable<RemParameterValue> parameters) {
            if (!ActivatedAlarms.TryGetValue(alarmName, out var activatedAlarm)) {
                var alarmInstance = flatAlarmInstances.GetValueOrDefault(alarmName);
                if (alarmInstance != null && !alarmInstance.MustBeActivatedByValue) {
                    activatedAlarm = await alarmInstance.CreateUserActivatedAlarmAsync(string.Empty).ConfigureAwait(false);
                } else {
                    var names = alarmName.Split(new[] { '#' });
                    if (names.Length != 2) {
                        // invalid name format
                        return false;
                    }
                    // The suffixed path checks only that the base instance has a definition; it
                    // does not check MustBeActivatedByValue.
                    alarmInstance = flatAlarmInstances.GetValueOrDefault(names[0]);
                    if (alarmInstance != null && alarmInstance.AlarmDefinition != null) {
                        activatedAlarm = await alarmInstance.CreateUserActivatedAlarmAsync(names[1]).ConfigureAwait(false);
                    }
                }
            }
            if (activatedAlarm == null) {
                return false;
            }
            await activatedAlarm.ActivateAsync(timestamp, stateChangeInfo, ActivatedAlarmFactory.GetNextActivationIndex(), parameters).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// The id overload has no suffix form, so a value-driven alarm that is not already active
        /// cannot be set through it.
        /// </summary>
        public async Task<bool> SetAlarmAsync(uint id, DateTime timestamp, ExecutingUserInfo stateChangeInfo, IEnumerable<RemParameterValue> parameters) {
            if (!ActivatedAlarms.TryGetValue(id, out var activatedAlarm)) {
                if (flatAlarmInstances.TryGetIndex(id, out var index)) {
                    var alarmInstance = flatAlarmInstances[index];
                    if (alarmInstance != null && !alarmInstance.MustBeActivatedByValue) {
                        activatedAlarm = await alarmInstance.CreateUserActivatedAlarmAsync(string.Empty).ConfigureAwait(false);
                    }
                }
            }
            if (activatedAlarm == null) {
                return false;
            }
            await activatedAlarm.ActivateAsync(timestamp, stateChangeInfo, ActivatedAlarmFactory.GetNextActivationIndex(), parameters).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Value-driven alarms refuse a manual clear, returning false with an info trace instead of
        /// deactivating.
        /// </summary>
        public Task<bool> ClearAlarmAsync(string fullAlarmName, DateTime timestamp, ExecutingUserInfo stateChangeInfo) {
            return InvokeOnAlarmFullName(
                fullAlarmName, alarm => {
                    if (alarm.MustBeActivatedByValue) {
                        TraceSource.TraceInformation(AlarmSystemTraceGroups.CallAlarmFunction, $"ClearAlarmsAsync: Alarm '{fullAlarmName}' must be cleared by value!");
                        return Task.FromResult(false);
                    }
                    return alarm.DeactivateAsync(timestamp, stateChangeInfo);
                });
        }

        /// <summary>
        /// Same value-driven rule as the name overload, looked up by numeric id.
        /// </summary>
        public Task<bool> ClearAlarmAsync(uint id, DateTime timestamp, ExecutingUserInfo stateChangeInfo) {
            return InvokeOnAlarmId(
                id, alarm => {
                    if (alarm.MustBeActivatedByValue) {
                        TraceSource.TraceInformation(AlarmSystemTraceGroups.CallAlarmFunction, $"ClearAlarmsAsync: Alarm '{alarm.Name}' must be cleared by value!");
                        return Task.FromResult(false);
                    }
                    return alarm.DeactivateAsync(timestamp, stateChangeInfo);
                });
        }

        /// <summary>
        /// Filtered clear; single-acknowledge alarms are already excluded by
        /// InvokeSelectedAlarmFunction, and value-driven ones return false.
        /// </summary>
        public Task<bool> ClearAlarmsAsync(ExecutingUserInfo stateChangeInfo, DateTime timestamp, RemClause[] clauses) {
            return InvokeSelectedAlarmFunction(clauses, alarm => {
                if (alarm.MustBeActivatedByValue) {
                    TraceSource.TraceInformation(AlarmSystemTraceGroups.CallAlarmFunction, $"ClearAlarmsAsync: Alarm '{alarm.Name}' must be cleared by value!");
                    return Task.FromResult(false);
                }
                return alarm.DeactivateAsync(timestamp, stateChangeInfo);
            });
        }

        public RemAlarmClass[] GetAlarmClasses() {
            return System.AlarmClasses.Select(alarmClass => alarmClass.ToRemAlarmClass()).ToArray();
        }

        /// <summary>
        /// Definitions come from the flat instance list, so alarms in disabled groups or that are
        /// disabled themselves are absent.
        /// </summary>
        public RemAlarmDef[] GetAlarmDefs() {
            return flatAlarmInstances.Select(alarm => alarm.ToRemAlarmDef()).ToArray();
        }

        /// <summary>
        /// Only root groups are converted here; nested groups are reached through each root's
        /// conversion.
        /// </summary>
        public RemAlarmGroup[] GetAlarmGroups() {
            return alarmGroupInstances.Select(alarmGroup => alarmGroup.ToRemAlarmGroup()).ToArray();
        }

        /// <summary>
        /// An empty or null name falls back to the historical logging archive name. SingleOrDefault
        /// throws if two handlers share a name.
        /// </summary>
        public IAlarmsStorageHandler GetStorageHandler(string storageHandlerName) {
            if (string.IsNullOrEmpty(storageHandlerName)) {
                storageHandlerName = HistoricalLoggingArchiveName;
            }
            return alarmsStorageHandlers?.SingleOrDefault(sh => sh?.Name == storageHandlerName);
        }

        /// <summary>
        /// One definition per alarm class, created on first request. The localization callback asks
        /// LanguageServer when it is invoked and yields null if that service was not resolved.
        /// </summary>
        internal StorableClassDefinition GetStorableClassDefinition(AlarmClass alarmClass) {
            return storableClassDefinitions.GetOrAdd(alarmClass, ac => new StorableClassDefinition(ac, localizableKey => LanguageServer?.GetLocalizedSystemFormat(localizableKey)));
        }

        /// <summary>
        /// The first handler is the module's own archive when one was created in OnInitAsync; with
        /// no handlers the static default name is used.
        /// </summary>
        public string GetDefaultStorageHandlerName() {
            return alarmsStorageHandlers?.FirstOrDefault()?.Name ?? AlarmSystem.GetDefaultStorageHandlerName();
        }

        public string[] GetStorageHandlerNames() {
            return alarmsStorageHandlers?.Select(sh => sh.Name).ToArray() ?? new string[0];
        }

        /// <summary>
        /// Registering the same client id again replaces its callback. The client is then sent the
        /// current active alarms so it starts with the full state before it gets incremental
        /// batches.
        /// </summary>
        public async Task RegisterChangeHandlerAsync(string clientId, Action<RemAlarmStateInfo[]> registeredValuesChanged) {
            alarmChangHandlers.AddOrUpdate(
                clientId, registeredValuesChanged,
                (s, action) => registeredValuesChanged);
            registeredValuesChanged?.Invoke(await GetActiveAlarmsAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Unknown client ids are ignored.
        /// </summary>
        public Task UnregisterChangeHandlerAsync(string clientId) {
            alarmChangHandlers.TryRemove(clientId, out var _);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The Guid is converted to its string form, so this only removes handlers that were
        /// registered under that exact string.
        /// </summary>
        public Task ClientDisconnected(Guid clientId) {
            return UnregisterChangeHandlerAsync(clientId.ToString());
        }
    }
}
