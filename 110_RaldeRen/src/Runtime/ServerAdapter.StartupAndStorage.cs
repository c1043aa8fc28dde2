/*
 * Implements the start, stop, shutdown and storage-management side of ServerAdapter; the start,
 * stop, shutdown and ping paths are serialized through startStopLock. Diagnostic starts and stops
 * come in through the IRuntimeControlExecution members. A client start creates a communicator for
 * that client, hooks its events and records the first successful start in isStarted and
 * startClientInfo. InternalShutdown removes a client's communicator and, when shutdownMode (judged
 * by CanStopAdapterNow) allows it, also stops extensions and completes adapter shutdown.
 * Communicator events are relayed to runtimeHost or raised locally, and storage calls map a server
 * name onto communicator file operations, with recipe directories overridden per class in
 * currentRecipePaths.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.CFInteroperability;
using RaldeRen.Communication;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Mdb;
using RaldeRen.Runtime.Shared;
using RaldeRen.RuntimeManagement;
using RaldeRen.Server;
using RaldeRen.RemoteService;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectServerExtension.Runtime;

namespace RaldeRen.Runtime
{
    public partial class ServerAdapter : ProjectServerExtension.Runtime.IExtendedAlarmHandling, IExtensionsTest, IServerAdapterDebugTrace, IMdbServerAdapter, IServerAdapter, IProjectAdapter, IStorageHandlerManagerAdapter, IVariablesAdapter, ILanguageAdapter, IAlarmAdapter, ITrendAdapter, IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter, IAdapterProjectDataBase, RaldeRen.RuntimeManagement.IRuntimeControlExecution, RaldeRen.Communication.NetCommand.IOwnerChannelCallback, IDisposable
    {
        #region IRuntimeControlExecution

        /// <summary>
        /// Reads the runtimeStatus field directly, without taking startStopLock, so it can reflect
        /// a status change that is still in progress.
        /// </summary>
        public RemServerRuntimeStatus RuntimeStatus => runtimeStatus;

        bool RaldeRen.RuntimeManagement.IRuntimeControlExecution.InitiateStartBy(ClientInfo client, ProjectShutdownMode mode)
        {
            // The start is not awaited, so true only means the start was initiated. Its outcome is
            // reported through the status changes fired inside InvokeDiagnosticStartAsync, and
            // faults go to HandleErrors with TraceSource.
            DiagnosticStartAsync(client, mode).HandleErrors(TraceSource);
            return true;
        }

        public async Task DiagnosticStartAsync(ClientInfo client, RaldeRen.RuntimeManagement.ProjectShutdownMode mode)
        {
            // The same startStopLock guards client starts, shutdowns, pings and diagnostic stops,
            // so a diagnostic start never overlaps any of them.
            using (await startStopLock.LockAsync().ConfigureAwait(false))
            {
                await InvokeDiagnosticStartAsync(client, mode);
            }
        }
        /// <summary>
        /// Hands out the start/stop lock itself. The caller holds it until the returned handle is
        /// disposed, and meanwhile blocks every start, stop, shutdown and ping in this file.
        /// </summary>
        public Task<IDisposable> EnterStartUpLockAsync() => startStopLock.LockAsync();

        private async Task InvokeDiagnosticStartAsync(ClientInfo client, ProjectShutdownMode mode)
        {
            using (TraceSource.GetTracker(RuntimeAdapterTraceGroups.SystemStartup, "InternalStartProjectAsync"))
            {
                // Reuses the diagnostic communicator already registered for this client, or
                // creates one.
                var com = communicators.GetOrAddDiagnosticCommunicator(client);
                // A second start for a client whose communicator is already running returns here
                // without touching shutdownMode or firing any status.
                if (com.IsRunning)
                {
                    TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeAdapterTraceGroups.SystemStartup, "Project ist already started");
                    return;
                }

                // Stored before the start so that CanStopAdapterNow later judges shutdowns by the
                // mode this diagnostic start asked for.
                shutdownMode = mode;

                try
                {
                    FireRuntimeStatusChanged(RemServerRuntimeStatus.Starting);
                    var startResult = await com.RunProjectAsync(ServerProjectName).ConfigureAwait(false);
                    // Extensions are started after RunProjectAsync completes, whatever startResult
                    // it reported; only an exception skips them.
                    if (ProjectServerExtensionsEnabled)
                        await StartExtensionsAsync().ConfigureAwait(false);

                    FireRuntimeStatusChanged(startResult.ToStatus());
                    TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeAdapterTraceGroups.SystemStartup, $"Manual start by {client} returned {startResult}");
                }
                catch (Exception ex)
                {
                    // Any exception from the run or from starting extensions ends in
                    // ErrorOnStarting; it is traced and not rethrown.
                    TraceSource.Write(ex);
                    FireRuntimeStatusChanged(RemServerRuntimeStatus.ErrorOnStarting);
                }
            }
        }

        bool RaldeRen.RuntimeManagement.IRuntimeControlExecution.InitiateStopBy(ClientInfo client, bool forceShutdown)
        {
            // InitiateStopAsync is async void and returns at its first await, so true comes back
            // before the stop finishes. Its exceptions are caught and traced inside it.
            InitiateStopAsync(client, forceShutdown);
            return true;
        }
        private async void InitiateStopAsync(ClientInfo client, bool forceShutdown)
        {
            try
            {
                using (await startStopLock.LockAsync().ConfigureAwait(false))
                using (TraceSource.GetTracker(RuntimeAdapterTraceGroups.SystemStartup, "InitiateStopBy"))
                {
                    // Runs inside the lock, before the diagnostic communicator is removed.
                    DisconnectNoDiagnosticClients();

                    Communicator com;
                    // Only a diagnostic communicator registered for this client is torn down. If
                    // none exists, the extensions are still stopped and shutdown completion is
                    // still fired.
                    if (communicators.TryRemoveDiagnosticCommunicator(client, out com))
                    {
                        // Teardown order is exit project, shut down, then dispose, the same
                        // sequence InternalShutdown uses for a disconnected client.
                        com.ExitProject(0);
                        com.Shutdown();
                        com.Dispose();
                    }

                    if (ProjectServerExtensionsEnabled)
                        await StopExtensionsAsync().ConfigureAwait(false);

                    FireShutdownCompleted();
                }
            }
            catch (Exception ex)
            {
                TraceSource.Write(ex);
            }
        }
        #endregion

        public async Task<RemProjectStartInfo> StartServerAsync(RemClientInformation clientInfo)
        {
            // RaldeRen access mode is refused before the lock is taken, with success code -1 and an
            // invalid-license status.
            if (clientInfo.AccessMode == RemClientAccessMode.System)
            {
                TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeAdapterTraceGroups.SystemStartup, $"Reject client '{clientInfo.ClientId}[{clientInfo.MachineName}]/{clientInfo.AccessMode}' connection invalid access mode.");
                return new RemProjectStartInfo { License = 0, Success = (RemStartServerSuccess)(-1), ProjectName = ServerProjectName, StartedFrom = string.Empty, StartTime = DateTime.MinValue, Status = RemServerRuntimeStatus.ErrorNoLicense };
            }

            using (await startStopLock.LockAsync().ConfigureAwait(false))
            using (TraceSource.GetTracker(RuntimeAdapterTraceGroups.SystemStartup, nameof(StartServerAsync)))
            {
                // Statuses whose numeric value is 3 or less, plus Loaded and ErrorOnLoading, let
                // the start go on. Any other status rejects the client with success code -10 and
                // returns the current status unchanged.
                if ((int)RuntimeStatus > 3 && RuntimeStatus != RemServerRuntimeStatus.Loaded && RuntimeStatus != RemServerRuntimeStatus.ErrorOnLoading)
                {
                    TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeAdapterTraceGroups.SystemStartup, $"Reject client '{clientInfo.ClientId}[{clientInfo.MachineName}]/{clientInfo.AccessMode}' connection, project server is '{RuntimeStatus}'.");
                    return new RemProjectStartInfo { License = 0, Success = (RemStartServerSuccess)(-10), ProjectName = ServerProjectName, StartedFrom = string.Empty, StartTime = DateTime.Now, Status = RuntimeStatus };
                }
                // The communicator is created and its events are hooked before the project start,
                // so events raised during startup already reach the forwarding handlers.
                var com = communicators.CreateNewCommunicator(clientInfo);
                AttachToCommunicatorEvents(com);
                communicatorCreated.Set();

                // When the project is not registered for this runtime version, a GlobalProjectInfo
                // marked NoRegistration is built from the server project and runtime data
                // directories and kept in globalProjectInfo, and its trace list is restored.
                if (Mdb.AdapterExtensions.IsProjectRegistered(new TorrerelRegistryKeys(GlobalProjectInfo.RuntimeVersionStringToRegistryString(ServerProjectVersion)), ServerProjectName) == false)
                {
                    globalProjectInfo = new GlobalProjectInfo(ServerProjectVersion)
                    {
                        Name = ServerProjectName,
                        Path = serverProjectDirectory,
                        NoRegistration = true,
                        DataPath = runtimDataDirectory
                    };
                    globalProjectInfo.RestoreTraceList();
                }
                else
                {
                    // dispose will clear the temporary properties
                    using (var project = new GlobalProjectInfo(ServerProjectVersion))
                    {
                        // The info is disposed at the end of this block; ClearPropertiesOnDispose
                        // is set only when it reports NoRegistration.
                        project.ClearPropertiesOnDispose = project?.NoRegistration == true;
                    }
                }

                var startSettings = new RemStartProjectSettings
                {
                    AccessMode = clientInfo.AccessMode,
                    ClientId = clientInfo.ClientId.ToString(),
                    ClientMachineName = clientInfo.MachineName.TryConvertToLocalMachine(),
                    ClientProjectName = clientInfo.ProjectName,
                    ClientProjectVersion = clientInfo.Version,
                    ServerProjectName = ServerProjectName,
                    ServerProjectVersion = ServerProjectVersion,
                    ClientConnectionTimeout = ClientConnectionTimeout
                };

                // Only the first start fires Starting; later clients joining an already started
                // server do not.
                if (isStarted == false)
                    FireRuntimeStatusChanged(RemServerRuntimeStatus.Starting);

                TraceSource.TraceInformation(RuntimeAdapterTraceGroups.SystemStartup, "Start project server - " + startSettings.ServerProjectVersion + " by " + startSettings.ClientMachineName + "/" + startSettings.ClientProjectName);
                // The start wait is tied to the token of cancelationByStopTokenSource, so
                // cancelling that source ends the wait.
                var projectStartInfo = await com.StartServerAsync(startSettings).WithCancellation(cancelationByStopTokenSource.Token).ConfigureAwait(false);

                // Only the first successful start sets isStarted, stores startClientInfo for the
                // RunUntilStartedClientLeft check and starts extensions. Later successful starts
                // leave all three alone, so extensions start once per started period.
                if (!isStarted && projectStartInfo.Success.IsSucceeded())
                {
                    isStarted = true;
                    startClientInfo = clientInfo;
                    if (ProjectServerExtensionsEnabled)
                        await StartExtensionsAsync().ConfigureAwait(false);
                }

                // The status returned by the communicator is fired for every start that gets this
                // far, successful or not.
                FireRuntimeStatusChanged(projectStartInfo.Status, true);
                return projectStartInfo;
            }
        }

        /// <summary>
        /// Each handler added here must be removed in DetachFromCommunicatorEvents;
        /// InternalShutdown detaches before it disposes the communicator.
        /// </summary>
        private void AttachToCommunicatorEvents(Communicator com)
        {
            com.RecipeLockChangedEvent += com_RecipeLockStateChangedEvent;
            com.RightsEnabledEvent += com_RightsEnabledEvent;
            com.TrendTickerEvent += com_TrendTickerEvent;
            com.LoggingEventsModified += com_LoggingEventsModified;
            com.LoggingCategoriesModified += com_LoggingCategoriesModified;
            com.StorageChanged += com_StorageChanged;
        }
        private void DetachFromCommunicatorEvents(Communicator com)
        {
            com.RecipeLockChangedEvent -= com_RecipeLockStateChangedEvent;
            com.RightsEnabledEvent -= com_RightsEnabledEvent;
            com.TrendTickerEvent -= com_TrendTickerEvent;
            com.LoggingEventsModified -= com_LoggingEventsModified;
            com.LoggingCategoriesModified -= com_LoggingCategoriesModified;
            com.StorageChanged -= com_StorageChanged;
        }

        private void com_StorageChanged(object sender, RemStorageChangedEventArgs e)
        {
            // Storage changes are traced under both the alarm and logging groups.
            ForwardCallbackOrEvent(RuntimeAdapterTraceGroups.AlarmEvents | RuntimeAdapterTraceGroups.LoggingEvents, nameof(IStorageHandlerManagerAdapter.StorageChanged), StorageChanged, sender, e);
        }

        private void com_TrendTickerEvent(object sender, ComTrendTickerEventArgs e)
        {
            // The communicator's trend args are translated to archive-change args. Cause is a
            // numeric cast of e.Event, so both enums must share underlying values.
            ForwardCallbackOrEvent(RuntimeAdapterTraceGroups.TrendingEvents, nameof(ITrendAdapter.ArchiveFileChanged), ArchiveFileChanged, sender, new RemArchiveFileChangedEventArgs
            {
                ArchiveName = e.Archive,
                Cause = (RemArchiveFileChangeCause)e.Event
            });
        }

        private void com_RightsEnabledEvent(object sender, RightsEnabledEventArgs e)
        {
            // Each right name becomes one RemRight whose Disabled is the inverse of e.Enabled. For
            // example, rights "A" and "B" with Enabled false give two rights, both Disabled, with
            // cause Changed.
            ForwardCallbackOrEvent(RuntimeAdapterTraceGroups.UserEvents, nameof(IUserManagementAdapter.RightsModified), RightsModified, sender, new RemRightsModifiedEventArgs
            {
                Cause = RemItemModifiedCause.Changed,
                Rights = e.Rights.Select(name => new RemRight { Name = name, Disabled = !e.Enabled, AttachedParameters = null }).ToArray()
            });
        }

        private void com_RecipeLockStateChangedEvent(object sender, RemRecipeLockChangedEventArgs e)
        {
            ForwardCallbackOrEvent(RuntimeAdapterTraceGroups.RecipeEvents, nameof(IRecipeAdapter.RecipeLockChanged), RecipeLockChanged, sender, e);
        }
        private void com_LoggingCategoriesModified(object sender, RemLoggingCategoryModifiedEventArgs e)
        {
            ForwardCallbackOrEvent(RuntimeAdapterTraceGroups.LoggingEvents, nameof(ILoggingAdapter.LoggingCategoriesModified), LoggingCategoriesModified, sender, e);
        }
        private void com_LoggingEventsModified(object sender, RemLoggingEventsModifiedEventArgs e)
        {
            ForwardCallbackOrEvent(RuntimeAdapterTraceGroups.LoggingEvents, nameof(ILoggingAdapter.LoggingEventsModified), LoggingEventsModified, sender, e);
        }

        /// <summary>
        /// Starts an event and ensures that there is a sink 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="traceGroup"></param>
        /// <param name="args"></param>
        /// <param name="eventToForward"></param>
        /// <param name="eventHandler"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void FireNewEvent<T>(RuntimeAdapterTraceGroups traceGroup, string eventToForward, EventHandler<T> eventHandler, T args) where T : EventArgs
        {
            try
            {
                // Synchronized locks on this instance, the same lock ForwardCallbackOrEvent takes,
                // so locally raised and forwarded events run one at a time. With no subscriber,
                // the event is only logged at verbose level, and handler exceptions are caught and
                // traced. Unlike ForwardCallbackOrEvent, handlers get this adapter as sender and
                // runtimeHost is not consulted.
                if (eventHandler != null)
                {
                    TraceSource.Track(traceGroup, eventToForward, () => eventHandler.Invoke(this, args));
                }
                else
                {
                    TraceSource.WriteLine(DebugTraceLevel.Verbose, traceGroup, "No sink added to event: '{0}'.", eventToForward);
                    return;
                }
            }
            catch (Exception e)
            {
                TraceSource.Write(e);
            }
        }

        /// <summary>
        /// Sends an forward event to the renter if set, otherwise an new event will be triggered
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="traceGroup"></param>
        /// <param name="eventName"></param>
        /// <param name="eventHandler"></param>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void ForwardCallbackOrEvent<T>(RuntimeAdapterTraceGroups traceGroup, string eventName, EventHandler<T> eventHandler, object sender, T args) where T : EventArgs
        {
            try
            {
                // sender is unboxed to Guid, so it must be the communicator's Guid; any other
                // sender throws InvalidCastException, which is caught and traced, and no event is
                // raised. When runtimeHost exists and accepts the post, the local event is
                // skipped; otherwise it is raised locally.
                if (runtimeHost?.PostServerAdapterNetCommandEvent(eventName, (Guid)sender, args) == true)
                    return;

                // The original sender is passed on, and a missing subscriber is ignored here
                // without a trace line.
                TraceSource.Track(traceGroup, eventName, () => eventHandler?.Invoke(sender, args));
            }
            catch (Exception e)
            {
                TraceSource.Write(e);
            }
        }

        public Task<RemServerRuntimeStatus> ShutdownAsync(RemClientInformation clientInfo)
        {
            // disconnected is false, so the communicator is shut down without first being told to
            // exit the project.
            return InternalShutdown(clientInfo.ClientId, false);
        }

        private bool CanStopAdapterNow(Guid communicatorGuid)
        {
            switch (shutdownMode)
            {
                case ProjectShutdownMode.RunUntilClientsLeft:
                    // Stop only when no RaldeRen clients are left; the communicator being removed
                    // has already been taken out of the count by RemoveCommunicator.
                    return communicators.RaldeRenCount == 0;
                // startClientInfo is the client of the first successful StartServerAsync, so only
                // that client leaving stops the adapter.
                case ProjectShutdownMode.RunUntilStartedClientLeft:
                    return startClientInfo.ClientId == communicatorGuid;
                case ProjectShutdownMode.RunInfinite:
                    return false;
                default:
                    // An unknown mode throws out of the caller; in InternalShutdown and PingServer
                    // the using blocks still release the lock.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private async Task<RemServerRuntimeStatus> InternalShutdown(Guid communicatorGuid, bool disconnected)
        {
            var newStatus = RemServerRuntimeStatus.ServerShutdownStarting;
            bool stopAdapter;

            using (await startStopLock.LockAsync().ConfigureAwait(false))
            {
                Action<RemRecipeNotesChange[]> dummy;
                // Any recipe-notes callback registered for the client is dropped first, even when
                // no communicator is found.
                recipeNotesCallback.TryRemove(communicatorGuid, out dummy);
                var com = communicators.RemoveCommunicator(communicatorGuid, true);
                // A missing or already disposed communicator makes a repeated shutdown for the
                // same client a no-op that reports the current status.
                if (com == null || com.IsDisposed)
                    return RuntimeStatus;

                // If no signal shall ignored...
                stopAdapter = CanStopAdapterNow(communicatorGuid) && com.AccessMode != RemClientAccessMode.Signal;
                if (stopAdapter)
                {
                    // Extensions are stopped and isStarted is cleared before the communicator is
                    // torn down, and extensions are exited only after it is disposed.
                    DisconnectOpcUaClients();
                    if (ProjectServerExtensionsEnabled)
                        await StopExtensionsAsync();
                    isStarted = false;

                    newStatus = RemServerRuntimeStatus.ShutdownInitialized;
                    FireRuntimeStatusChanged(newStatus);
                }

                // Handlers are detached before Shutdown and Dispose so that the communicator being
                // removed no longer forwards events.
                DetachFromCommunicatorEvents(com);

                if (disconnected)
                    com.ExitProject(0); // Client disconnected

                com.Shutdown();
                com.Dispose();

                if (stopAdapter)
                {
                    if (ProjectServerExtensionsEnabled)
                        await ExitExtensionsAsync();
                    newStatus = RemServerRuntimeStatus.ShutdownSucessful;
                }
                // Example: under RunInfinite a leaving client keeps stopAdapter false, so
                // ServerShutdownStarting is fired and returned while the server keeps running.
                // When the adapter does stop, ShutdownInitialized is fired first and
                // ShutdownSucessful last.
                FireRuntimeStatusChanged(newStatus, true);
            }

            // Shutdown completion is raised only after startStopLock has been released.
            if (stopAdapter)
                FireShutdownCompleted();

            return newStatus;
        }

        public bool PingServer()
        {
            // Takes startStopLock synchronously, so a ping waits for any start or shutdown in
            // progress.
            using (TraceSource.GetTracker(RuntimeAdapterTraceGroups.ServiceFunctions, "RuntimeAdapter.PingServer"))
            using (startStopLock.Lock())
            {
                if (isStarted == false)
                    return true;     // runtime is still in startup and shutdown isn't possible

                // With no RaldeRen client and no default communicator, the answer comes from
                // shutdownMode. Under RunInfinite the ping succeeds, under RunUntilClientsLeft it
                // fails when RaldeRenCount is zero, and under RunUntilStartedClientLeft it fails
                // only if the starting client's id is Guid.Empty.
                var dummyCom = communicators.GetDefaultCommunicator();
                if (communicators.HasRaldeRenClient == false && dummyCom == null)
                {
                    return !CanStopAdapterNow(Guid.Empty);
                }

                // dummyCom cannot be null here only if a RaldeRen client exists; the shown branch
                // relies on GetDefaultCommunicator returning one in that case.
                if (dummyCom.PingServer() != false)
                    return true;
                // Returning false reports the failed ping to the caller; the message records it
                // under SystemShutdown.
                TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeAdapterTraceGroups.SystemShutdown, "Ping to Mdb Project Manager returned with failure! Shutdown Project Server!");
                return false;
            }
        }

        public Task<string[]> GetStorageHandlerNamesAsync(RemClientInformation clientInfo, string serverName)
        {
            // Only the trend server lists real storage handlers, its archives. Any other server
            // name, known or not, reports a single handler named "default".
            if (serverName == RemRaldeRenServers.TrendServer.ToString())
                return this.TaskFromCommunicatorResult(clientInfo, (com) => com.EnumArchives());
            else
                return Task.FromResult(new[] { "default" });
        }

        private Task<T> ConvertFromFileManagerAsync<T>(RemClientInformation clientInfo, string serverName, Func<Communicator, RemRaldeRenServers, T> functionToInvoke)
        {
            RemRaldeRenServers knownServer;
            // An unparsable server name, or a client without a running communicator, yields
            // default(T): null for the string results and the zero value for the success enums.
            if (ParseHelper.EnumTryParse(serverName, out knownServer) == false)
                return Task.FromResult(default(T));                                     // Unknown manager

            try
            {
                Communicator communicator;
                if (communicators.TryGetRunningCommunicator(clientInfo.ClientId, out communicator))
                {
                    // Exceptions thrown inside functionToInvoke, such as the NotSupportedException
                    // further down, are not caught by the catch below. They fault the returned
                    // task instead.
                    return Task.Run<T>(() => functionToInvoke(communicator, knownServer));
                }
            }
            catch { }
            return Task.FromResult(default(T));
        }

        public Task<string> GetCurrentDirectoryAsync(RemClientInformation clientInfo, string serverName, string fileManagerName)
        {
            return ConvertFromFileManagerAsync(clientInfo, serverName,
                (com, knownServer) =>
                {
                    switch (knownServer)
                    {
                        case RemRaldeRenServers.AlarmServer:
                            return com.GetAlarmFilepath();
                        case RemRaldeRenServers.RecipeServer:
                            // A recipe directory set through ChangeCurrentDirectoryAsync takes
                            // precedence over the communicator's default path for that recipe
                            // class.
                            if (currentRecipePaths.ContainsKey(fileManagerName))
                                return currentRecipePaths[fileManagerName];
                            return com.GetDefaultRecipePath(fileManagerName);
                        case RemRaldeRenServers.TrendServer:
                            return com.GetArchivePath(fileManagerName);
                        case RemRaldeRenServers.LoggingServer:
                            return com.GetLogFilepath();
                    }
                    // Servers not listed above yield null.
                    return null;
                });
        }

        private string FormatRecipeFilePath(string recipeClass, string fileName)
        {
            // Example: with class "Mix" mapped to C:\Recipes, file "a.rcp" becomes
            // C:\Recipes\a.rcp; an unmapped class returns the file name unchanged.
            if (currentRecipePaths.ContainsKey(recipeClass))
                return Path.Combine(currentRecipePaths[recipeClass], fileName);
            return fileName;
        }
        private string GetRecipeDirectory(string recipeClass)
        {
            if (currentRecipePaths.ContainsKey(recipeClass))
                return currentRecipePaths[recipeClass];
            // null means no override has been set for the recipe class, and it is passed on as
            // such to the communicator's recipe calls.
            return null;
        }

        public Task<RemChangeDirectorySuccess> ChangeCurrentDirectoryAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string newDirectory)
        {
            return ConvertFromFileManagerAsync(clientInfo, serverName,
                (com, knownServer) =>
                {
                    switch (knownServer)
                    {
                        case RemRaldeRenServers.AlarmServer:
                            // For the alarm, trend and logging servers, a false from the
                            // communicator setter is reported as NoChange.
                            if (com.SetAlarmFilepath(newDirectory) == false)
                                return RemChangeDirectorySuccess.NoChange;
                            return RemChangeDirectorySuccess.Succeeded;
                        case RemRaldeRenServers.RecipeServer:
                            // The recipe case only records the directory in currentRecipePaths,
                            // replacing any earlier entry. The communicator is not called, and the
                            // result is always Succeeded.
                            if (currentRecipePaths.ContainsKey(fileManagerName))
                                currentRecipePaths[fileManagerName] = newDirectory;
                            else
                                currentRecipePaths.Add(fileManagerName, newDirectory);
                            return RemChangeDirectorySuccess.Succeeded;
                        case RemRaldeRenServers.TrendServer:
                            if (com.SetArchivePath(fileManagerName, newDirectory) == false)
                                return RemChangeDirectorySuccess.NoChange;
                            return RemChangeDirectorySuccess.Succeeded;
                        case RemRaldeRenServers.LoggingServer:
                            if (com.SetLogFilepath(newDirectory) == false)
                                return RemChangeDirectorySuccess.NoChange;
                            return RemChangeDirectorySuccess.Succeeded;
                        default:
                            return RemChangeDirectorySuccess.NoChange;
                    }
                });
        }
        public Task<string[]> GetStorageNamesAsync(RemClientInformation clientInfo, string serverName, string fileManagerName)
        {
            return ConvertFromFileManagerAsync(clientInfo, serverName,
                (com, knownServer) =>
                {
                    switch (knownServer)
                    {
                        case RemRaldeRenServers.AlarmServer:
                            return com.EnumAlarmFiles();
                        case RemRaldeRenServers.RecipeServer:
                            string[] classes;
                            // The recipe classes returned through the out parameter are discarded.
                            return com.EnumRecipes(fileManagerName, GetRecipeDirectory(fileManagerName), out classes);
                        case RemRaldeRenServers.TrendServer:
                            return com.EnumArchiveFiles(fileManagerName);
                        case RemRaldeRenServers.LoggingServer:
                            return com.EnumLogfiles();
                        default:
                            return null;
                    }
                });
        }
        public Task<bool> StorageExistsAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName)
        {
            return ConvertFromFileManagerAsync(
                clientInfo, serverName,
                 (com, knownServer) =>
                 {
                     // Only the recipe server supports existence checks; other servers fault the
                     // task with NotSupportedException.
                     if (knownServer == RemRaldeRenServers.RecipeServer)
                     {
                         return com.IsExistingRecipe(fileManagerName, GetRecipeDirectory(fileManagerName), fileName);
                     }

                     throw new NotSupportedException($"FileExists on server '{serverName}'!");
                 });
        }
        public Task<RemDeleteStorageSuccess> DeleteStorageAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName)
        {
            return ConvertFromFileManagerAsync(clientInfo, serverName,
                (com, knownServer) =>
                {
                    if (knownServer == RemRaldeRenServers.RecipeServer)
                    {
                        var tmpDir = GetRecipeDirectory(fileManagerName);
                        var result = com.DeleteRecipe(fileManagerName, tmpDir, fileName);
                        // A successful delete raises StorageChanged directly through FireNewEvent,
                        // bypassing runtimeHost, and carries the client's user and machine. Url is
                        // built from the override directory, or left null when none is set.
                        if (result)
                        {
                            FireNewEvent(RuntimeAdapterTraceGroups.RecipeEvents, nameof(IStorageHandlerManagerAdapter.StorageChanged), StorageChanged, new RemStorageChangedEventArgs
                            {
                                Action = RemChangeStorageAction.ContextRemoved,
                                ServerName = serverName,
                                StorageHandlerName = fileManagerName,

                                UserName = clientInfo.CurrentUser,
                                MachineName = clientInfo.MachineName,

                                Current = new RemContextInfo { Name = fileName, Url = string.IsNullOrEmpty(tmpDir) ? null : new Uri(tmpDir) }
                            });
                        }
                        return result ? RemDeleteStorageSuccess.Succeeded : RemDeleteStorageSuccess.Failed;
                    }

                    throw new NotSupportedException($"DeleteFileAsync on server '{serverName}'!");
                });
        }

        public Task<RemRenameStorageSuccess> RenameStorageAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName, string newFileName)
        {
            // These three methods are not async, so the NotSupportedException is thrown to the
            // caller directly rather than returned in a faulted task.
            throw new NotSupportedException("RenameFileAsync");
        }

        public Task<RemBackupStorageSuccess> BackupStorageAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName, string newFileName, string targetDirectory, bool overwriteTarget, bool removeSource)
        {
            throw new NotSupportedException("BackupFileAsync");
        }

        public Task<RemRestoreStorageSuccess> RestoreStorageAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName, string newFileName, string sourceDirectory, bool removeSource)
        {
            throw new NotSupportedException("RestoreFileAsync");
        }
    }
}
