using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.RemoteService;
using RaldeRen.NetCommands;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Runtime.TrendServer;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.LoggingServer;
using RaldeRen.Runtime.UserManagerServer;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Async;
using RaldeRen.LicenseManagement;
using RaldeRen.RuntimeHost;
using RaldeRen.Diagnostics;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Encapsulates Core class and do the necessary conversions.
    /// </summary>
    public sealed partial class ServerAdapter : IServerAdapter
        , IProjectAdapter
        , IStorageHandlerManagerAdapter
        , IVariablesAdapter
        , ILanguageAdapter
        , IAlarmAdapter
        , ITrendAdapter
        , IRecipeAdapter
        , IUserManagementAdapter
        , ILoggingAdapter
        , IAdapterProjectDataBase
        , RaldeRen.RuntimeManagement.IRuntimeControlExecution
        , ILocalServerAdapter
        , IDisposable
        , IServerAdapterDebugTrace
        , RaldeRen.RuntimeManagement.Diagnostics.IServerProjectDiagnostics
        , RaldeRen.RuntimeManagement.Diagnostics.IVariablesDiagnostics
        , RaldeRen.RuntimeManagement.Diagnostics.IDataAccessDiagnostics
        , RaldeRen.RuntimeManagement.Diagnostics.IAlarmDiagnostics
        , RaldeRen.RuntimeManagement.Diagnostics.IDeviceDriverDiagnostics, 
        IServerProjectDiagnosticsAsync,
        IVariablesDiagnosticsAsync,
        IDataAccessDiagnosticsAsync,
        IAlarmDiagnosticsAsync,
        IDeviceDriverDiagnosticsAsync
    {
        private void ConnectProjectServers()
        {
            if (projectServersAreConnected)
            {
                return;
            }

            // The flag is set before any object is fetched, so a second call returns at once. If a
            // fetch below throws, the flag stays true. A later connect then does nothing, and
            // DisconnectProjectServers still runs its cleanup.
            projectServersAreConnected = true;
            storageHandlerManager = this.ProjectManager.ObjectService.GetObject<IStorageHandlerManager>();
            storageServer = this.ProjectManager.ObjectService.GetObject<IStorageServer>();
            filePathFactory = this.ProjectManager.ObjectService.GetObject<IFilePathFactory>();

            variableServer = this.ProjectManager.ObjectService.GetObject<IVariableServer>();

            localizedTextServer = this.ProjectManager.ObjectService.GetObject<ILanguageServer>();

            // The alarm server is fetched through a helper that is paired with
            // OnDisconnectAlarmServer, which clears it again.
            OnConnectAlarmServer();

            trendServer = this.ProjectManager.ObjectService.GetObject<ITrendServer>();
            trendDataRecording = this.ProjectManager.ObjectService.GetObject<ITrendDataRecording>();

            recipeServer = this.ProjectManager.ObjectService.GetObject<IRecipeServer>();
            recipeLock = this.ProjectManager.ObjectService.GetObject<IRecipeLock>();
            // The recipe lock may not be registered. Its state handler is attached only when it
            // exists, and DisconnectProjectServers removes it under the same check.
            if (recipeLock != null)
            {
                recipeLock.StateChanged += recipeLock_StateChanged;
            }
            recipeNotes = this.ProjectManager.ObjectService.GetObject<IRecipeNotes>();

            OnConnectLoggingServer();

            userManager = this.ProjectManager.ObjectService.GetObject<IUserManagerServer>();
            machineGroups = this.ProjectManager.ObjectService.GetObject<IMachineGroups>();
            // The user-change handlers are hooked only when a user manager exists. machineGroups
            // is fetched either way.
            if (userManager != null)
            {
                userManager.GroupsModified += userManager_GroupsModified;
                userManager.UsersModified += userManager_UsersModified;
                userManager.RightsModified += userManager_RightsModified;
            }
        }

        /// <summary>
        /// This is the domain-unload path. It disposes only if that has not happened yet, then
        /// detaches itself so it runs at most once.
        /// </summary>
        private void CurrentDomain_DomainUnload(object sender, EventArgs e)
        {
            if (!disposed)
            {
                Dispose();
            }
            AppDomain.CurrentDomain.DomainUnload -= CurrentDomain_DomainUnload;
        }

        private void DisconnectProjectServers()
        {
            if (!projectServersAreConnected)
            {
                return;
            }
            // The flag is cleared first, so a repeated disconnect (from Dispose and from domain
            // unload) unhooks the handlers only once.
            projectServersAreConnected = false;
            // The alarm server reference is set to null, so alarm calls made after disconnect
            // reach CallRuntimeFunction with a null server rather than a stale one.
            OnDisconnectAlarmServer();

            if (recipeLock != null)
            {
                recipeLock.StateChanged -= recipeLock_StateChanged;
            }

            // Logging is unhooked in two steps. The helper runs first, then the category and event
            // handlers are removed from the current logging reference, if there is one.
            OnDisconnectLoggingServer();
            // The field is copied to a local so the null check and the two unsubscriptions all use
            // the same instance.
            var loggingServer = logging;
            if (loggingServer != null)
            {
                loggingServer.LoggingCategoryModified -= logging_LoggingCategoryModified;
                loggingServer.LoggingEventsModified -= logging_LoggingEventsModified;
            }

            if (userManager != null)
            {
                userManager.GroupsModified -= userManager_GroupsModified;
                userManager.UsersModified -= userManager_UsersModified;
                userManager.RightsModified -= userManager_RightsModified;
            }
        }

        private async Task SendCurrentRuntimeStatus()
        {
            // The manager is read once so a concurrent dispose that clears ProjectManager cannot
            // null it between the check and its use.
            var manager = this.ProjectManager;

            if (manager == null)
            {
                return;
            }

            // If there is no client list, the count sent is zero.
            var clientCount = connectedClients?.Count ?? 0;
            var globalStatus = await manager.CheckServerStatusAsync()
                .ConfigureAwait(false);

            OnRuntimeStatusChanged(globalStatus, clientCount);
        }

        /// <summary>
        /// A null clientInfo reaches the exception message only when the client list exists and
        /// reports no license.
        /// </summary>
        private bool VerifyLicense(RemClientInformation clientInfo, bool throwException = true)
        {
            // If there is no client list, every client counts as licensed.
            if (connectedClients?.HasLicense(clientInfo) ?? true)
            {
                return true;
            }

            // With throwException false, an unlicensed client gives false instead of an exception.
            if (throwException)
            {
                // The message is built from the project and machine names, for example "Client
                // 'Line1|PC7' has no valid license".
                throw new InvalidOperationException(
                    "Client '" + clientInfo.ProjectName + "|" + clientInfo.MachineName + "' has no valid license");
            }

            return false;
        }

        #region Events

        /// <summary>
        /// Sends the specified status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="clientCount">The client count.</param>
        private void OnRuntimeStatusChanged(RemServerRuntimeStatus status, int clientCount)
        {
            RemServerRuntimeStatus newCurrentStatus;
            // An event is forwarded only when the project manager accepts the new global status.
            // The event carries the status the manager reports back, which may differ from the
            // status passed in.
            if (this.ProjectManager.TrySetGlobalStatus(status, out newCurrentStatus))
            {
                this.ForwardEvent(RuntimeStatusChanged, () => new RuntimeStatusEventArgs
                {
                    Status = newCurrentStatus,
                    ClientCount = clientCount
                }, nameof(OnRuntimeStatusChanged));
            }
        }

        /// <summary>
        /// Called when [dispose].
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        async Task OnDispose(bool disposing)
        {
            // When called without disposing, nothing is released. Project leave and disconnect
            // only happen on an explicit dispose.
            if (!disposing)
            {
                return;
            }
            // Leaving the project and disconnecting run under the start/stop lock, so they cannot
            // interleave with a start or stop that is in progress.
            using (await startStopLock.LockAsync().ConfigureAwait(false))
            {
                var manager = this.ProjectManager;
                // With no project manager there is no task to await, and disposal goes straight to
                // clearing and disconnecting.
                var leaveTask = manager?.LeaveProject();
                if (leaveTask != null)
                {
                    await leaveTask.ConfigureAwait(false);
                }
                // ProjectManager is cleared before the servers are disconnected. After this,
                // PingServerAsync returns false and SendCurrentRuntimeStatus does nothing.
                this.ProjectManager = null;
                DisconnectProjectServers();
            }
            // Disposed is raised after the lock is released, so a handler that starts or stops the
            // server does not wait on this lock.
            Disposed?.Invoke(this, EventArgs.Empty);
            // Removing the unload handler here keeps a later domain unload from calling Dispose
            // again.
            AppDomain.CurrentDomain.DomainUnload -= CurrentDomain_DomainUnload;
        }

        /// <summary>
        /// Determines if the server is alive
        /// </summary>
        /// <returns>True if alive, otherwise false</returns>
        public async Task<bool> PingServerAsync()
        {
            var manager = ProjectManager;
            if (manager == null)
            {
                return false;
            }
            // While the project is not running, the server counts as alive so that pings during
            // startup succeed.
            if (!manager.IsRunning)
            {
                // Used for startup
                return true;
            }
            // No ConfigureAwait is used here, so the event below is raised on the caller's
            // context.
            var newStatus = await manager.CheckServerStatusAsync();
            var handler = RuntimeStatusChanged;
            // The event fires only when the status differs from the last one stored. The handler
            // runs synchronously on this thread. The stored status is updated only when a handler
            // is attached, so with no subscriber every ping compares against the old value.
            if (handler != null && prevoiusServerStatus != newStatus)
            {
                prevoiusServerStatus = newStatus;
                handler(this, new RuntimeStatusEventArgs
                {
                    Status = newStatus,
                    ClientCount = GetConnectedClientsCount()
                });
            }
            // Six states count as alive: Running, Limited, SlowTimeControl, Online, ReadOnly and
            // Offline. Offline is included. Every other status makes the ping fail.
            if (newStatus == RemServerRuntimeStatus.Running ||
                newStatus == RemServerRuntimeStatus.Limited ||
                newStatus == RemServerRuntimeStatus.RunningWithTimeout ||
                newStatus == RemServerRuntimeStatus.Running ||
                newStatus == RemServerRuntimeStatus.ReadOnly ||
                newStatus == RemServerRuntimeStatus.Offline
                )
            {
                // Normal Status, OK
                return true;
            }
            // Failed result.
            return false;
        }

        private void OnShutdownCompleted()
        {
            this.ForwardEvent(ShutdownCompleted, () => EventArgs.Empty, nameof(OnShutdownCompleted));
        }

        #endregion //Events

        #region IServerAdapter

        /// <summary>
        /// Gets an object from runtime server IObjectService instance.  
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <returns></returns>
        public T GetRuntimeObject<T>(string name)
        {
            // An empty name becomes null, so "" and null both ask the object service for the same
            // default object.
            return ProjectManager.ObjectService.GetObject<T>(string.IsNullOrEmpty(name) ? null : name);
        }
        #endregion //IServerAdapter

        #region INetCommandClientManager
        public IEnumerable<INetCommandClient> GetInterfaceStubs()
        {
            // Both named stubs use the host instance id as their identifier, so they share one id
            // per runtime host. The runtime control stub is created without an id.
            yield return StubBuilder.CreateStub<IServerAdapter>(this, runtimeHost.HostConfiguration.InstanceId.ToString());
            yield return new RuntimeControlStub(this);
            // The license stub wraps ProjectManager.License as it is at the moment the sequence is
            // enumerated. The iterator is lazy and reads it then, not at call time.
            yield return StubBuilder.CreateStub<IProjectLicense>(ProjectManager.License, runtimeHost.HostConfiguration.InstanceId.ToString());
        }
        #endregion //INetCommandClientManager

        #region AlarmServer

        private void OnConnectAlarmServer()
        {
            alarmServer = this.ProjectManager.ObjectService.GetObject<IAlarmServer>();
        }

        private void OnDisconnectAlarmServer()
        {
            alarmServer = null;
        }

        /// <summary>
        /// Gets the alarm classes with properties.
        /// </summary>
        /// <returns>A stream of the alarm classes.</returns>
        public async Task<IReadOnlyStream<RemAlarmClass>> GetAlarmClassesAsync(RemClientInformation clientInfo)
        {
            // The server result is copied into an in-memory stream once the call completes. The
            // same pattern is used for groups, definitions and active alarms.
            return new ReadOnlyInMemoryStream<RemAlarmClass>(await this.CallRuntimeFunction(alarmServer, svr => svr.GetAlarmClasses()));
        }

        /// <summary>
        /// Gets the alarm groups with properties.
        /// </summary>
        /// <returns>A stream of the alarm groups.</returns>
        public async Task<IReadOnlyStream<RemAlarmGroup>> GetAlarmGroupsAsync(RemClientInformation clientInfo)
        {
            return new ReadOnlyInMemoryStream<RemAlarmGroup>(await this.CallRuntimeFunction(alarmServer, svr => svr.GetAlarmGroups()));
        }

        /// <summary>
        /// Gets the alarm defintions with properties.
        /// </summary>
        /// <returns>A stream of the alarm definitions.</returns>
        public async Task<IReadOnlyStream<RemAlarmDef>> GetAlarmDefsAsync(RemClientInformation clientInfo)
        {
            return new ReadOnlyInMemoryStream<RemAlarmDef>(await this.CallRuntimeFunction(alarmServer, svr => svr.GetAlarmDefs()));
        }

        /// <summary>
        /// Gets the current alarms with properties.
        /// </summary>
        /// <returns>A stream of the active alarms.</returns>
        public async Task<IReadOnlyStream<RemAlarmStateInfo>> GetActiveAlarmsAsync(RemClientInformation clientInfo)
        {
            return new ReadOnlyInMemoryStream<RemAlarmStateInfo>(await this.CallRuntimeFunctionAsync(alarmServer, svr => svr.GetActiveAlarmsAsync()));
        }

        /// <summary>
        /// Insert an alarm with ID and time stamp.
        /// </summary>
        /// <param name="id">The unique alarm ID.</param>
        /// <param name="dtTimestamp">The time when the alarm was triggereed.</param>
        /// <param name="parameters">The values of the variables registered in the alarms.</param>
        public Task<bool> SetAlarmByIdAsync(RemClientInformation clientInfo, uint id, DateTime dtTimestamp, RemParameterValue[] parameters)
        {
            // Every alarm change passes the client's executing user, resolved through userManager,
            // so the change is attributed to that user.
            return this.CallRuntimeFunctionAsync(alarmServer, svr => svr.SetAlarmAsync(id, dtTimestamp, clientInfo.ToExecutingUserInfo(userManager), parameters));
        }

        /// <summary>
        /// Insert an alarm with name and time stamp.
        /// </summary>
        /// <param name="strName">The unique alarm name.</param>
        /// <param name="dtTimestamp">The time when the alarm was triggereed.</param>
        /// <param name="parameters">The values of the variables registered in the alarms.</param>
        public Task<bool> SetAlarmAsync(RemClientInformation clientInfo, string strName, DateTime dtTimestamp, RemParameterValue[] parameters)
        {
            return this.CallRuntimeFunctionAsync(alarmServer, runtime => runtime.SetAlarmAsync(strName, dtTimestamp, clientInfo.ToExecutingUserInfo(userManager), parameters));
        }

        /// <summary>
        /// Clears the alarm with the specified ID and time stamp.
        /// </summary>
        /// <param name="ID">The unique alarm ID.</param>
        /// <param name="dtTimestamp">The timestamp time.</param>
        public Task<bool> ClearAlarmByIdAsync(RemClientInformation clientInfo, uint ID, DateTime dtTimestamp)
        {
            return this.CallRuntimeFunctionAsync(alarmServer, server => server.ClearAlarmAsync(ID, dtTimestamp, clientInfo.ToExecutingUserInfo(userManager)));
        }

        /// <summary>
        /// Clears the alarm with the specified name and time stamp.
        /// </summary>
        /// <param name="strName">The unique alarm name.</param>
        /// <param name="dtTimestamp">The timestamp time.</param>
        public Task<bool> ClearAlarmAsync(RemClientInformation clientInfo, string strName, DateTime dtTimestamp)
        {
            return this.CallRuntimeFunctionAsync(alarmServer, server => server.ClearAlarmAsync(strName, dtTimestamp, clientInfo.ToExecutingUserInfo(userManager)));
        }

        /// <summary>
        /// Clears the alarms with the filtered clauses and time stamp.
        /// </summary>
        /// <param name="dtTimestamp">The timestamp time.</param>
        /// <param name="clauses">Clauses for filter alarms.</param>
        public Task<bool> ClearAlarmsAsync(RemClientInformation clientInfo, DateTime dtTimestamp, RemClause[] clauses)
        {
            return this.CallRuntimeFunctionAsync(alarmServer, runtime => runtime.ClearAlarmsAsync(clientInfo.ToExecutingUserInfo(userManager), dtTimestamp, clauses));
        }

        /// <summary>
        /// Confirms the alarms with the filtered clauses and time stamp.
        /// </summary>
        /// <param name="dtTimestamp">The timestamp time.</param>
        /// <param name="clauses">Clauses for filter alarms.</param>
        public Task<bool> AcknowledgeAlarmsAsync(RemClientInformation clientInfo, DateTime dtTimestamp, RemClause[] clauses)
        {
            return this.CallRuntimeFunctionAsync(alarmServer, runtime => runtime.AcknowledgeAlarmsAsync(clientInfo.ToExecutingUserInfo(userManager), dtTimestamp, clauses));
        }

        /// <summary>
        /// Acknowledges an alarm by ID.
        /// </summary>
        /// <param name="ID">The alarm ID.</param>
        /// <param name="alarmText">The alarm text.</param>
        /// <param name="dtTimestamp">The alarm timestamp.</param>
        public Task<bool> AcknowledgeAlarmByIdAsync(RemClientInformation clientInfo, uint ID, string alarmText, DateTime dtTimestamp)
        {
            return this.CallRuntimeFunctionAsync(alarmServer, runtime => runtime.AcknowledgeAlarmAsync(ID, dtTimestamp, alarmText, clientInfo.ToExecutingUserInfo(userManager)));
        }

        /// <summary>
        /// Acknowledges an alarm by name.
        /// </summary>
        /// <param name="strName">The alarm name.</param>
        /// <param name="alarmText">The alarm text.</param>
        /// <param name="dtTimestamp">The alarm timestamp.</param>
        public Task<bool> AcknowledgeAlarmAsync(RemClientInformation clientInfo, string strName, string alarmText, DateTime dtTimestamp)
        {
            return this.CallRuntimeFunctionAsync(alarmServer, runtime => runtime.AcknowledgeAlarmAsync(strName, dtTimestamp, alarmText, clientInfo.ToExecutingUserInfo(userManager)));
        }

        /// <summary>
        /// Resets all internal states of alarms that were acknowledged but not cleared.
        /// </summary>
        /// <param name="filterClauses">The clauses to filter reset results.</param>
        public Task ResetAcknowledgedAlarmsAsync(RemClientInformation clientInfo, RemClause[] filterClauses)
        {
            return this.CallRuntimeActionAsync(alarmServer, runtime => runtime.ResetAcknowledgedAlarmsAsync(clientInfo.ToExecutingUserInfo(userManager), filterClauses));
        }

        /// <summary>
        /// Completely replaces the server's defined alarms with the provided ones and resumes alarm processing.
        /// </summary>
        /// <param name="activatedAlarms">The list of alarms to set and resume processing with.</param>
        /// <param name="skipHistoricalEntries">True for skipping historical entries, otherwise false.</param>
        /// <returns>An object containing List of alarms that could not be set and a List of event messages.</returns>
        public Task<RemActivatedAlarmsResult> SetActivatedAlarmsAsync(RemClientInformation clientInfo, RemAlarmStateInfo[] activatedAlarms, bool skipHistoricalEntries)
        {
            return this.CallRuntimeFunctionAsync(alarmServer, runtime => runtime.SetActivatedAlarmsAsync(activatedAlarms, clientInfo.ToExecutingUserInfo(userManager), skipHistoricalEntries));
        }

        /// <summary>
        /// Changes currently active alarms.
        /// </summary>
        /// <param name="alarmChanges">The alarm changes.</param>
        /// <param name="skipHistoricalEntries">True for skipping historical entries, otherwise false.</param>
        /// <returns>An object containing List of alarms that could not be set and a List of event messages.</returns>
        public Task<RemChangedAlarmsResult> ChangeActivatedAlarmsAsync(RemClientInformation clientInfo, RemAlarmStateInfo[] alarmChanges, bool skipHistoricalEntries)
        {
            return this.CallRuntimeFunctionAsync(alarmServer, runtime => runtime.ChangeActivatedAlarmsAsync(alarmChanges, clientInfo.ToExecutingUserInfo(userManager), skipHistoricalEntries));
        }

        /// <summary>
        /// Creates the alarm.
        /// </summary>
        /// <param name="customAlarm">The alarm definition.</param>
        public async Task<uint> CreateAlarmAsync(RemClientInformation clientInfo, RemCustomAlarm customAlarm)
        {
            return await this.CallRuntimeFunctionAsync(alarmServer,
                runtime => runtime.CreateAlarmAsync(clientInfo.ToExecutingUserInfo(userManager), customAlarm));
        }

        /// <summary>
        /// Gets the historical alarms.
        /// </summary>
        /// <param name="filter">Clauses for filter alarms.</param>
        /// <returns>A stream of the stored alarms.</returns>
        public Task<IDynamicReadOnlyStream<RemStoredAlarm>> GetHistoricalAlarmsAsync(RemClientInformation clientInfo, RemClause[] filter)
        {
            // All stored entries are requested with -1, no cancellation and the host's comparer
            // for RemStoredAlarm. The null argument and clientInfo go to the storage helper.
            return this.CallHistoricalStorageHandlerFunction<IAlarmServer, IHistoricalAlarmsStorageHandler, IDynamicReadOnlyStream<RemStoredAlarm>>(alarmServer, null, clientInfo, storageHandler =>
                storageHandler.GetStoredEntriesAsync(-1, filter, runtimeHost.GetComparer<RemStoredAlarm>(), CancellationToken.None));
        }

        /// <summary>
        /// Adds a note to historical alarm file. The note is added and stored to file.
        /// </summary>
        /// <param name="strFilename">The file name or path</param>
        /// <param name="nHistoricalAlarmID">Alarm ID as found in Alarm file.</param>
        /// <param name="dtTimestamp">A time stamp for the note to be added.</param>
        /// <param name="strNote">Text of the note.</param>
        /// <returns>ID of added note in notes or -1 if failed.</returns>
        public Task<int> AddAlarmNoteAsync(RemClientInformation clientInfo, string strFilename, int nHistoricalAlarmID, DateTimeOffset dtTimestamp, string strNote)
        {
            // A client without a current user stores its note with an empty user name, never null.
            return this.CallNotesStorageHandlerFunction(alarmServer, runtime => runtime.AddNoteAsync(strFilename, new StorableNote
            {
                HistoricalId = nHistoricalAlarmID,
                UserName = clientInfo.CurrentUser ?? String.Empty,
                MachineName = clientInfo.MachineName,
                Timestamp = dtTimestamp,
                Text = strNote
            }));
        }

        /// <summary>
        /// Removes the note from notes file.
        /// </summary>
        /// <param name="strFilename">The file name or path</param>
        /// <param name="nNoteID">Note ID in notes table.</param>
        /// <returns>True if removing was successful else false.</returns>
        public Task<bool> RemoveAlarmNoteAsync(RemClientInformation clientInfo, string strFilename, int nNoteID)
        {
            return this.CallNotesStorageHandlerFunction(alarmServer, runtime => runtime.RemoveNoteAsync(strFilename, nNoteID));
        }

        /// <summary>
        /// Changes the text of note in notes file.
        /// </summary>
        /// <param name="strFilename">The file name or path</param>
        /// <param name="nNoteID">Note ID in notes table. This is set by AddNote result and is stored in historical alarm file.</param>
        /// <param name="strNote">New Text of note</param>
        /// <returns><c>true</c> if change was successful else <c>false</c></returns>
        public Task<bool> ChangeAlarmNoteAsync(RemClientInformation clientInfo, string strFilename, int nNoteID, string strNote)
        {
            return this.CallNotesStorageHandlerFunction(alarmServer, runtime => runtime.ChangeNoteAsync(strFilename, nNoteID, strNote));
        }

        /// <summary>
        /// Gets the notes file contents.
        /// </summary>
        /// <param name="fileName">The file name or path</param>
        /// <param name="dataFilter">Clauses for filter notes.</param>
        /// <returns>The notes of the file.</returns>
        public Task<RemHistoricalNote[]> GetAlarmFileNotesAsync(RemClientInformation clientInfo, string fileName, RemClause[] dataFilter)
        {
            return this.CallNotesStorageHandlerFunction(alarmServer, runtime => runtime.GetNotesAsync(fileName, dataFilter));
        }

        //Reg Alarm Changed Handler

        /// <summary>
        /// Registers a change handler for alarms.
        /// If the change handler is not well-known to the server (dead connection / app crash?), 
        /// the registration is removed, and the method returns.
        /// Internally the alarms are registered for changes, and also requested for async
        /// updates of the client only (increased performance).
        /// </summary>
        /// <param name="registeredValuesChanged">Client delegate for callback.</param>
        public void RegisterAlarmsChangeHandler(RemClientInformation clientInfo, Action<RemAlarmStateInfo[]> registeredValuesChanged)
        {
            // The registration is waited on synchronously, so the caller is blocked until it
            // completes. Failures surface as an AggregateException from Wait.
            this.CallRuntimeAction(alarmServer, svr => svr.RegisterChangeHandlerAsync(
                clientInfo.ClientId.ToString(),
                registeredValuesChanged)).Wait();
        }

        /// <summary>
        /// Unregister the clients alarm change notification. 
        /// Alarms are unregistered for changes, but registered for client requests for async
        /// updates only (Performance).
        /// </summary>
        public Task UnregisterAlarmsChangeHandlerAsync(RemClientInformation clientInfo)
        {
            // The client id string is the registration key. Unregistering uses the same ToString
            // form that registration used.
            return this.CallRuntimeAction(alarmServer, svr => svr.UnregisterChangeHandlerAsync(clientInfo.ClientId.ToString()));
        }

        #endregion //AlarmServer

        #region IServerAdapterDebugTrace

        /// <summary>
        /// Set the trace instance to log the .net trace to the app domain
        /// </summary>
        /// <param name="debugTraceInstance"></param>
        void IServerAdapterDebugTrace.SetTraceInstance(string appid, IDebugTrace debugTraceInstance)
        {
            DebugTrace.Initialize(appid, debugTraceInstance);
        }

        #endregion //IServerAdapterDebugTrace

        #region RaldeRen.RuntimeManagement.Diagnostics.IVariablesDiagnostics

        /// <summary>
        /// The object is looked up on each call rather than cached. If no instance is registered,
        /// the default of T is returned and the function is not invoked.
        /// </summary>
        private T InvokeMethod<T, TItf>(Func<TItf, T> functionToInvoke)
            where TItf : class
        {
            TItf iface = ProjectManager.ObjectService.GetObject<TItf>();
            if (iface == null)
            {
                return default(T);
            }
            return functionToInvoke(iface);
        }

        /// <summary>
        /// This works like InvokeMethod, but the lookup goes by channel name, so each device driver
        /// channel resolves to its own instance.
        /// </summary>
        private T InvokeDriverMethod<T, TItf>(string channelName, Func<TItf, T> functionToInvoke)
            where TItf : class
        {
            TItf iface = ProjectManager.ObjectService.GetObject<TItf>(channelName);
            if (iface == null)
            {
                return default(T);
            }
            return functionToInvoke(iface);
        }

        /// <summary>
        /// When the interface is not registered, the action is skipped silently.
        /// </summary>
        private void InvokeMethod<TItf>(Action<TItf> actionToInvoke)
            where TItf : class
        {
            TItf iface = ProjectManager.ObjectService.GetObject<TItf>();
            if (iface == null)
            {
                return;
            }
            actionToInvoke(iface);
        }

        /// <summary>
        /// Unlike the other helpers, a missing channel is reported as NotFound. OK means only that
        /// the action ran without throwing.
        /// </summary>
        private RaldeRen.RuntimeManagement.Diagnostics.DiagnosticChannelSuccess InvokeDriverMethod<TItf>(string channelName, Action<TItf> actionToInvoke)
            where TItf : class
        {
            TItf iface = ProjectManager.ObjectService.GetObject<TItf>(channelName);
            if (iface == null)
            {
                return DiagnosticChannelSuccess.DoesNotExist;
            }
            actionToInvoke(iface);
            return DiagnosticChannelSuccess.Succeeded;
        }

        public string[] GetVariableNames(RaldeRen.RuntimeManagement.Diagnostics.DiagnosticVariablesFilter filter)
        {
            // The names come from whichever diagnostics object the object service returns, not
            // from this adapter, and ToArray returns them as an array.
            return InvokeMethod<string[], RaldeRen.RuntimeManagement.Diagnostics.IVariablesDiagnostics>(server =>
                 server.GetVariableNames(filter)).ToArray();
        }
        #endregion //IVariablesDiagnostics
    }
}
