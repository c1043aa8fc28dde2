using RaldeRen.Async;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.IniFile;
using RaldeRen.NetCommands;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.ProjectFileModel.Mdb;
using RaldeRen.ProjectServerExtension.Runtime;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Mdb;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.Shared;
using RaldeRen.Server;
using RaldeRen.RuntimeManagement;
using LogCategory = RaldeRen.Server.Communicator.LogCategory;

#pragma warning disable 1591 // Missing XML-Kommentar
// ReSharper disable TooManyDeclarations
// ReSharper disable FunctionComplexityOverflow

namespace RaldeRen.Runtime
{
    public partial class ServerAdapter: RaldeRen.ProjectServerExtension.Runtime.IExtendedAlarmHandling, IExtensionsTest, IServerAdapterDebugTrace,
                                IMdbServerAdapter, IServerAdapter, IProjectAdapter, IStorageHandlerManagerAdapter, IVariablesAdapter,
                                ILanguageAdapter, IAlarmAdapter, ITrendAdapter, IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter,
                                IAdapterProjectDataBase, IRuntimeControlExecution, IOwnerChannelCallback, IDisposable
    {
        #region Extension Methods

        /// <summary>
        /// Retrieves the logging events cached in Runtime.<br/>
        /// </summary>
        /// <param name="clientInfo">Information about the client receiving the events</param>
        /// <param name="categoryFullName">The name of the logging category.</param>
        /// <param name="eventNames">The names of events to retrieve. Pass null to retrieve all events of the specified category.</param>
        /// <returns>Logging events of the specified category.</returns>
        public Task<RemEventCollection> GetLogEventsAsync(RemClientInformation clientInfo, string categoryFullName, string[] eventNames)
        {
            LogCategory logCategory;
            // An unknown category yields a completed task with a null result.
            if (Caches.LoggingCategories.TryGetValue(categoryFullName, out logCategory) == false)
                return Task.FromResult<RemEventCollection>(null);
            var cache = logCategory.Events;
            if (cache == null)
            {
                return Task.FromResult<RemEventCollection>(null);
            }

            var result = new RemEventCollection{CategoryFullName = categoryFullName};
            // A null or empty eventNames returns every cached event of the category.
            result.Events = (eventNames.IsNotNullOrEmpty() ? cache.Where(eventNames) : cache).Select(
                evt => evt.Event).ToArray();

            return Task.FromResult(result);
        }

        /// <summary>
        /// Adds a LogCategory to Runtime and store it persistent in the Project.<br/>
        /// </summary>
        /// <param name="clientInfo">Information about the client sending this command</param>
        /// <param name="logCategory">The LogCategory to add</param>
        /// <param name="store">if true store it persistent in the projectfile</param>
        public Task<bool> AddLogCategoryAsync(RemClientInformation clientInfo, RemLoggingCategoryDefinition logCategory, bool store) => 
            TaskFromCommunicatorResult(clientInfo, (Communicator com) => com.AddCategory(logCategory));

        /// <summary>
        /// Adds new logging events to a logging category.
        /// </summary>
        /// <param name="clientInfo">Information about the client sending this command</param>
        /// <param name="logEvents">The events to add</param>
        /// <param name="store">Not supported, do not use!</param>
        public Task<bool> AddLogEventsAsync(RemClientInformation clientInfo, RemEventCollection logEvents, bool store)
        {
            return TaskFromCommunicatorResult(clientInfo, (Communicator com) => com.AddEvent(logEvents.Events, logEvents.CategoryFullName));
        }

        /// <summary>
        /// Reads the category activation of a logging category.<br/>
        /// </summary>
        /// <param name="clientInfo">Information about the client sending this command</param>
        /// <param name="categoryFullName">The full name of the category. Expected format is: server[devicename].category.subcategory</param>
        /// <returns>Activation of the specified category, or null when the category does not exist.</returns>
        public Task<RemCategoryActivation> GetLogCategoryActivationAsync(RemClientInformation clientInfo, string categoryFullName)
        {
            LogCategory logCategory;
            if (Caches.LoggingCategories.TryGetValue(categoryFullName, out logCategory) == false)
                return Task.FromResult<RemCategoryActivation>(null);
            
            var activation = new RemCategoryActivation();
            activation.CategoryFullName = logCategory.LoggingCategory.FullName;
            activation.Enabled = logCategory.LoggingCategory.Enabled;
            return Task.FromResult(activation);
        }

        /// <summary>
        /// Gets activations of all events of a specified log category.<br/>
        /// </summary>
        /// <param name="clientInfo">Information about the client sending this command</param>
        /// <param name="categoryFullName">The full name of the category.</param>
        /// <param name="eventNames">The names of the events to get the activation for. Pass null to get activations of all events of the specified category.</param>
        public Task<RemEventActivationCollection> GetLogEventActivationsAsync(RemClientInformation clientInfo, string categoryFullName, string[] eventNames)
        {
            LogCategory logCategory;
            if (Caches.LoggingCategories.TryGetValue(categoryFullName, out logCategory) == false)
                return Task.FromResult<RemEventActivationCollection>(null);

            var activation = new RemEventActivationCollection();
            activation.CategoryFullName = categoryFullName;

            activation.EventActivations =
                logCategory.Events.Where(eventNames).Select(
                    evt => new RemEventActivation { Enabled = evt.Event.Enabled, EventName = evt.Event.Name }).ToArray();
            return Task.FromResult(activation);
        }   
        
        /// <summary>
        /// Sets the activation of log events and categories.
        /// </summary>
        /// <param name="clientInfo">Information about the client sending this command</param>
        /// <param name="eventActivations">New activations of log events and categories</param>
        public Task<bool> SetLogActivationsAsync(RemClientInformation clientInfo, RemLogActivation[] eventActivations, bool store)
        {
            return TaskFromCommunicatorResult(clientInfo, (Communicator com) => com.ChangeLogActivations(eventActivations));
        }

        #region Logging event adapter
        /// <summary>
        /// Is fired when logging events are modified (added, removed, activated or deactivated).
        /// This event is fired for the client related to the communicator instance.
        /// <para>
        /// The server communicator fires the event.
        /// </para>
        /// </summary>
        public event EventHandler<RemLoggingEventsModifiedEventArgs> LoggingEventsModified;


        /// <summary>
        /// Is fired when logging categories are modified (added, removed, activated or deactivated).
        /// This event is fired for the client related to the communicator instance.
        /// <para>
        /// The server communicator fires the event.
        /// </para>
        /// </summary>
        public event EventHandler<RemLoggingCategoryModifiedEventArgs> LoggingCategoriesModified;


        public Task<RemLogSuccess[]> LogAsync(RemClientInformation clientInfo, RemLoggingEntry[] logEntries)
        {
            return TaskFromCommunicatorResult(clientInfo, (Communicator com) =>
            {
                return logEntries.Select(item =>
                {
                    var itemRemote = item as RemRemoteLoggingEntry;
                    // Remote entries log under the user and machine they carry. Other entries use
                    // the calling client's user and machine.
                    var c = itemRemote != null
                        ? Tuple.Create(itemRemote.UserName, itemRemote.MachineName)
                        : Tuple.Create(clientInfo.CurrentUser, clientInfo.MachineName);
                    var logParamValues = new RemParameterValueCollection(item.ParameterValues);
                    RemParameterValue t;
                    object[] textParams = null;
                    string text = null;
                    // A localizable text keeps its parameters separately. Any other text parameter
                    // is logged as its value's string form without parameters.
                    if (logParamValues.TryGetParameter(ParameterConstants.TEXT, out t))
                    {
                        var remLocalizableTextParameterValue = t as RemLocalizableTextParameterValue;
                        if (remLocalizableTextParameterValue != null)
                        {
                            textParams = remLocalizableTextParameterValue.ParameterValues.ToTextParameters();
                            text = remLocalizableTextParameterValue.LocalizableText;
                        }
                        else
                        {
                            text = t.GetValue().ToString();
                        }
                    }
                    
                    // Entries without a timestamp are logged with the current local time.
                    return com.Log(item.CategoryFullName, item.EventName, item.Timestamp?.LocalDateTime ?? FastDateTime.Now, text,
                        logParamValues.GetParam1Value(), logParamValues.GetParam2Value(), textParams, c.Item1, c.Item2,
                        clientInfo.CurrentLcid);
                }).ToArray();
            });
        }

        /// <summary>
        /// Reads historical log entries matching the filter provided. 
        /// </summary>
        /// <param name="clientInfo">Information about the client sending this command</param>
        /// <param name="clauses">The clauses are used to filter the data</param>
        /// <returns>Historical log entries</returns>
        public Task<IDynamicReadOnlyStream<RemHistoricalLoggingEntry>> GetHistoricalLogDataAsync(RemClientInformation clientInfo, RemClause[] clauses)
        {
            var observableLogEntries = new ObservablePublisher<IEnumerable<RemHistoricalLoggingEntry>>();
            // The stream is handed back at once, and entries arrive later as each file is read.
            // OnCompleted ends it after the last file.
            var historicalLogDataStream = new DynamicReadOnlyInMemoryStream<RemHistoricalLoggingEntry>(observableLogEntries, sortHistoricalLoggingEntriesAscending);
            this.SyncInvokeInCommunicator(clientInfo, async com =>
            {
                try
                {
                    var filterCreator = new LogFilterCreator();
                    var filter = filterCreator.CreateObject(clauses).SingleOrDefault();
                    var filePaths = FileNameAndUserName.ExpandFileNameAndUserName(filter);
                    foreach (var filePath in filePaths)
                    {
                        // Files are queried one after another, and a file that yields null adds
                        // nothing to the stream.
                        var values = await com.GetHistoricalLogData(clientInfo.CurrentLcid, filePath.FileName, filePath.UserName, filePath.MachineName, filter).ConfigureAwait(false);
                        if (values != null)
                        {
                            observableLogEntries.OnNext(values);
                        }
                    }
                    // we expect only one server-side subscription, so complete stream immediately after read
                    // when this changes the filter object has to be parameterized (filepath, username)
                    observableLogEntries.OnCompleted();
                }
                catch (Exception ex)
                {
                    // Errors inside the query are passed to the stream through OnError and then traced.
                    observableLogEntries.OnError(ex);
                    throw;
                }
            }).HandleErrors(TraceSource);
            return Task.FromResult<IDynamicReadOnlyStream<RemHistoricalLoggingEntry>>(historicalLogDataStream);
        }

        /// <summary>
        /// Reads all log notes related to a specific Log-File and returns those that fit the specified time filter.
        /// </summary>
        /// <param name="clientInfo">Information about the client sending this command</param>
        /// <param name="logFile">The log file for which the corresponding log notes should be queried.</param>
        /// <param name="dataFilter">Specifies filter conditions on fields of type RemHistoricalLoggingEntry.</param>
        public Task<RemHistoricalNote[]> GetLogNotesAsync(RemClientInformation clientInfo, RemStorage logFile, params RemClause[] dataFilter)
        {
            return InvokeInCommunicatorAsync(clientInfo, (Communicator com) =>
            {
                string[] strUsers;
                int[] nNoteIDs;
                DateTime[] dtTimestamps;
                var filter = new LogNotesFilterCreator().CreateObject(dataFilter).FirstOrDefault();
                int[] nHistoricalAlarmIDs = null;
                int historicalId = 0; // ignored by one of the LogNotes methods
                // historicalId is assigned inside the conditional, so it holds the filter's id
                // only on the single-entry branch and stays 0 otherwise.
                var notes = filter.HistoricalId == null ?
                    com.GetLogFileNotes(logFile.Name, filter.UserName, filter.MinTime, filter.MaxTime, out dtTimestamps, out strUsers, // filter out nHistoricalAlarmIDs
                        out nHistoricalAlarmIDs, out nNoteIDs) :
                    com.GetLogNotes(logFile.Name,
                        historicalId = (int) filter.HistoricalId, out dtTimestamps, out strUsers, out nNoteIDs); // filter out nHistoricalAlarmIDs

                // A null result from the communicator becomes an empty array, never null.
                if (notes == null)
                    return new RemHistoricalNote[] { };
                var result = ServerAdapter.CreateObjectArray(notes.Length, i => new RemHistoricalNote
                {
                    HistoricalID = nHistoricalAlarmIDs != null ? nHistoricalAlarmIDs[i] : historicalId,
                    UserName = strUsers[i],
                    Text = notes[i],
                    NoteID = nNoteIDs[i],
                    Timestamp = dtTimestamps[i]
                });

                return result;
            });
        }

        /// <summary>
        /// Adds a note to a log file.
        /// </summary>
        /// <param name="clientInfo">Information about the client sending this command</param>
        /// <param name="logFile">The log file to add the log note.</param>
        /// <param name="historicalLogId">The HistoricalId property of the log entry to add the log note.</param>
        /// <param name="timestamp">Explicit Timestamp of the log note.</param>
        /// <param name="noteText">The note to add</param>
        public Task<int> AddLogNoteAsync(RemClientInformation clientInfo, RemStorage logFile, int historicalLogId, DateTimeOffset timestamp, string noteText)
        {
            // timestamp.DateTime drops the offset, so the note stores the clock time as given by
            // the client.
            return InvokeInCommunicatorAsync(clientInfo, com => com.AddLogNote(logFile.Name, historicalLogId, timestamp.DateTime, noteText));
        }

        /// <summary>
        /// Changes text of an existing log note of the specified Log-File.<br/>
        /// </summary>
        /// <param name="clientInfo">Information about the client sending this command</param>
        /// <param name="logFile">The log file of the log note.</param>
        /// <param name="noteId">Unique ldentifier of the log note</param>
        /// <param name="noteText">new text of the log note</param>
        /// <returns>Success (true/false)</returns>
        public Task<bool> ChangeLogNoteAsync(RemClientInformation clientInfo, RemStorage logFile, int noteId, string noteText)
        {
            return this.InvokeInCommunicatorAsync(clientInfo, (Communicator com) => com.ChangeLogNote(logFile.Name, noteId, noteText));
        }

        /// <summary>
        /// Removes a log note to the specified Log-File.
        /// </summary>
        /// <param name="clientInfo">Information about the client sending this command</param>
        /// <param name="logFile">The log file of the log note.</param>
        /// <param name="noteId">Unique ldentifier of the log note</param>
        /// <returns>Success (true = note was removed etc.).</returns>
        public Task<bool> RemoveLogNoteAsync(RemClientInformation clientInfo, RemStorage logFile, int noteId)
        {
            return this.InvokeInCommunicatorAsync(clientInfo,
                (Communicator com) => com.RemoveLogNote(logFile.Name, noteId));
        }
        #endregion
        #endregion

        #region IProjectAdapter
        public Task<RemProjectDataBasePropertyBase[]> GetItemPropertiesAsync(string itemKey)
        {
            // A null key yields an empty property list, as does any key that is neither "License"
            // nor the recipe system config.
            if (itemKey == null) return Task.FromResult(Array.Empty<RemProjectDataBasePropertyBase>());
            if (itemKey == "License")
            {
                var reader = new DongleReader();
                try
                {
                    reader.Init();
                    reader.GetDongleType();
                    reader.TryGetLicInt("RaldeRen", "UserMgtConfig", out var userMgtConfig); // no need to check the return value, for an error case currently will report userMgmt not activated
                    // Only the configuration values 1 and 255 count as a licensed user management.
                    return Task.FromResult(new RemProjectDataBasePropertyBase[]
                    {
                        AdditionalProjectDataBaseProperties.Create(AdditionalProjectDataBaseProperty.LicenseIsUserMgtLicensed, userMgtConfig == 1 || userMgtConfig == 255),
                    });
                }
                finally
                {
                    // Exit runs even when Init, GetDongleType or the license read throws, so the
                    // reader is always released.
                    reader.Exit();
                }
            }
            if (itemKey == "Systems[RecipeSystem].Config")
            {
                return Task.FromResult(new RemProjectDataBasePropertyBase[]
                {
                    AdditionalProjectDataBaseProperties.Create(AdditionalProjectDataBaseProperty.DefaultFileFormat, recipeFileFormat),
                    AdditionalProjectDataBaseProperties.Create(AdditionalProjectDataBaseProperty.SortMode, recipeSortMode),
                });
            }
            return Task.FromResult(Array.Empty<RemProjectDataBasePropertyBase>());
        }

        public Task<RemProjectDataBaseItem[]> GetCollectionItemsAsync(string parentItemKey, string collectionPropertyName)
        {
            throw new NotSupportedException("GetCollectionItems is only supported on TORTABEX Databases!");
        }

        /// <summary>
        /// Poor person's implementation! Only provides parameter informatin requested during ext-alarm config!
        /// </summary>
        public async Task<RemParameter[]> GetAttachedParametersAsync(string itemKey)
        {
            if (itemKey.StartsWith(AlarmSystemParameterPath))
            {
                // Strips the AlarmSystemParameterPath prefix and also the last character of
                // itemKey. For example, a 10-character prefix and a 20-character key give a
                // 9-character parameter name.
                var parameterName = itemKey.Substring(AlarmSystemParameterPath.Length, itemKey.Length - AlarmSystemParameterPath.Length - 1);
                int param = 0;
                var comment = string.Empty;
                // The null client info means the alarm parameter info is read through
                // TaskFromCommunicatorResult without a requesting client. param and comment are
                // only filled once the awaited call has run, so they are read after the await.
                var remParamType = await TaskFromCommunicatorResult(null, (Communicator com) => com.GetAlarmParamInfo(parameterName, out param, out comment)).ConfigureAwait(false);
                return new[]
                {
                    new RemFixedValueParameter
                    {
                        Name = parameterName,
                        Comment = comment,
                        TypeName = remParamType.ToString(),
                        Index = param
                    }
                };
            }

			throw new NotSupportedException("GetAttachedParameters of " + itemKey);
        }
        #endregion

        #region IExtensionsTest, Debug
        public void StopDebug()
        {
            // Cancellation comes first, so running work sees the stop before clients are
            // disconnected.
            this.cancelationByStopTokenSource.Cancel(true);
            this.DisconnectNoDiagnosticClients();
        }
        #endregion

        internal void DisconnectOpcUaClients()
        {
            // Each communicator is detached from the adapter events before it is exited, shut down
            // and disposed, so its teardown raises nothing here.
            foreach (var com in communicators.RemoveOpcUaCommunicators())
            {
                DetachFromCommunicatorEvents(com);
                com.ExitProject();
                com.Shutdown();
                com.Dispose();
            }
        }

        internal void DisconnectNoDiagnosticClients()
        {
            var removedCommunicators = communicators.RemoveRaldeRenCommunicators();
            // Listeners see Exiting first, then the communicators are detached, and then NoRuntime
            // follows. Keep this order so clients observe the shutdown sequence.
            FireRuntimeStatusChanged(RemServerRuntimeStatus.OnExit);
            foreach (var communicator in removedCommunicators)
            {
                DetachFromCommunicatorEvents(communicator);
            }
            FireRuntimeStatusChanged(RemServerRuntimeStatus.ErrorNoRuntime);

            // The shutdown notification is queued on the thread pool so this method returns before
            // shutdown handlers run.
            if (communicators.HasDiagnosticClient == false) // no Diagnostic -> all alone -> shutdown ASYNC
            {
                ThreadPool.QueueUserWorkItem(obj =>
                {
                    FireShutdownCompleted();
                });
            }
        }

        /// <summary>
        /// createElement is called once per index, in ascending order from 0 to length - 1. A
        /// length of 0 gives an empty array.
        /// </summary>
        internal static T[] CreateObjectArray<T>(int length, Func<int, T> createElement)
        {
            var result = new T[length];
            for (int i = 0; i < length; i++)
            {
                result[i] = createElement(i);
            }
            return result;
        }

        #region IServerNameAccess members
        /// <summary>
        /// Array of server names for which the remote interface fetches data.
        /// </summary>
        /// <returns>String array with names</returns>
        public string[] GetServerNames()
        {
            throw new NotSupportedException("GetServerNames");
        }

        /// <summary>
        /// Returns the array of interface names of a server object
        /// </summary>
        /// <returns>String array with names</returns>
        public string[] GetInterfaceNames()
        {
            throw new NotSupportedException("GetInterfaceNames");
        }

        /// <summary>
        /// Returns information about a specified server interface
        /// </summary>
        /// <param name="serverName">Server name</param>
        /// <returns>If the interface is not found, the return will be null.</returns>
        /// <remarks>Normally there will be one [project] server only</remarks>
        public RemServerInfo GetServerInfo(string serverName)
        {
            throw new NotSupportedException("GetServerInfo");
        }
      #endregion
        
        #region IServer Members
        /// <summary>
        /// Watchdog closed event.
        /// </summary>
        public event EventHandler<RemWatchdogTimeoutEventArgs> WatchdogTimeout;

        /// <summary>
        /// Runtime status changed event.
        /// </summary>
        public event EventHandler<RuntimeStatusEventArgs> RuntimeStatusChanged;

        public void FireRuntimeStatusChanged(RemServerRuntimeStatus status, bool clientCountChanged = false)
        {
            var oldStatus = RuntimeStatus;
            // While the runtime is running, only the listed statuses replace the current one, and
            // any other requested status is ignored. When it is not running, every requested
            // status is taken as is.
            if (this.RuntimeStatus.Running())
            {
                switch (status)
                {
                    case RemServerRuntimeStatus.ErrorNoRuntime: // pure shutdown call IssueShutdown
                    case RemServerRuntimeStatus.OnExit:   // ExitProject
                    case RemServerRuntimeStatus.Stopping:  // StopDebug
                    case RemServerRuntimeStatus.StartupFailed:
                    case RemServerRuntimeStatus.Paused:    // debuggen -> PLC stopp
                    case RemServerRuntimeStatus.Starting:
                    case RemServerRuntimeStatus.CloseAll:
                    case RemServerRuntimeStatus.Started:   // startdebug -> PLC run, calls startupall

                        // Force Switch to outside AppDomain/Process RTC
                        this.runtimeStatus = status;
                        break;
                }
            }
            else /* start, init PLC, StartupPlc, --> Running*/
            {
                this.runtimeStatus = status;
            }

            // Listeners are notified only when the status really changed or the caller flagged a
            // change in client count. Repeating the same status without that flag stays silent.
            if (this.RuntimeStatusChanged != null && (oldStatus != this.RuntimeStatus || clientCountChanged)) // ILoggingCommunicator.ChannelClientLeft update even if runtimestatus has not changed
            {
                this.RuntimeStatusChanged(this, new RuntimeStatusEventArgs {ClientCount = this.communicators.RaldeRenCount, Status = this.RuntimeStatus});
            }
        }

        public void ChannelClientLeft(Guid guid)
        {
            // The work runs on the thread pool so the channel callback is not blocked. The client
            // is shut down before the status is re-fired, so the reported ClientCount already
            // excludes it.
            ThreadPool.QueueUserWorkItem(obj =>
            {
                this.InternalShutdown(guid, true);
                this.FireRuntimeStatusChanged(this.RuntimeStatus);
            });
        }

        #endregion  


        public void SetTraceInstance(string appid, IDebugTrace debugTraceInstance)
        {
            DebugTrace.Initialize(appid, debugTraceInstance);
        }

        void IOwnerChannelCallback.OnClientJoined(Uri channelUri, Guid guid)
        {
        }

        void IOwnerChannelCallback.OnClientLeft(Uri channelUri, Guid guid)
        {
            // The same sequence as ChannelClientLeft: shut the leaving client down off the
            // callback thread, then re-fire the current status.
            ThreadPool.QueueUserWorkItem(obj =>
            {
                this.InternalShutdown(guid, true);
                this.FireRuntimeStatusChanged(this.RuntimeStatus);
            });
        }

        public IEnumerable<INetCommandClient> GetInterfaceStubs()
        {
            // The stubs are produced lazily, so a new RuntimeControlStub is created on each
            // enumeration.
            yield return this.ServerAdapterStub;
            yield return new RuntimeControlStub(this);
        }

        internal static IEnumerable<T> SelectMemberResults<T>(RecipeExt recipeDef, Func<string, T> func)
        {
            var allStrings = recipeDef.Items.OfType<RecipeItemExt>().Select(m => m.Mdb.TextIdentifier);
            // Sub-recipe identifiers are added only when sub-recipes are not included in the
            // recipe file. Otherwise only the recipe's own items are visited.
            if (!recipeDef.IncludeSubRecipesInFile)
            {
                allStrings = allStrings.Concat(recipeDef.SubRecipes.OfType<ProjectFileFactoryMdb.SubRecipeMdbItem>().Select(sr => sr.Mdb.TextIdentifier));
            }
            // Evaluated lazily per enumeration, and members for which func returns null are left
            // out of the result.
            foreach (var memberString in allStrings)
            {
                var memberResult = func(memberString);
                if (memberResult != null)
                    yield return memberResult;
            }
        }

        internal static RemRecipeResultData CopyResultData(RemRecipeResultData toCopy, RemRecipeMemberResult[] memberResults,
            string className = null, RemRecipeActionSuccess? error = null)
        {
            // A null className or error keeps the value of toCopy, and every other field is copied
            // from toCopy except the member results.
            return new RemRecipeResultData
            {
                Class = className ?? toCopy.Class,
                Error = error ?? toCopy.Error,
                MemberResults = memberResults,
                Recipe = toCopy.Recipe,
                HasChangesForFile = toCopy.HasChangesForFile,
                HasChangesForPlc = toCopy.HasChangesForPlc,
                Details = toCopy.Details,
            };
        }

        /// <summary>
        /// If a min one write failed, the call result will be partially success, otherwise unless it was not successful
        /// before success for all member writes
        /// </summary>
        internal static RemRecipeActionSuccess GetOverallSuccess(RemRecipeActionSuccess baseSuccess, RemRecipeMemberResult[] memberResults)
        {
            // Success with one member error code 5 gives PartiallySuccessful, and Success with all
            // codes 0 stays Success. Any other base result, for example a failure, is returned
            // unchanged.
            if (baseSuccess == RemRecipeActionSuccess.Succeeded || baseSuccess == RemRecipeActionSuccess.PartiallySuccessful
            ) //If the call wasn't completly successful, we don't need to check for single member errors
            {
                if (memberResults.Any(mr => (uint)mr.ErrorCode != 0))
                {
                    return RemRecipeActionSuccess.PartiallySuccessful;
                }
                return RemRecipeActionSuccess.Succeeded;
            }
            return baseSuccess;
        }

        internal partial class LoadRecipeMembersHandler : DisposableBase
        {
            OleDbConnection connection;
            private readonly IDictionary<string, RecipeExt> recipes;
            private readonly FileInfo projectFileInfo;
            public LoadRecipeMembersHandler(IDictionary<string, RecipeExt> recipes, FileInfo projectFileInfo)
            {
                this.recipes = recipes;
                this.projectFileInfo = projectFileInfo;
            }

            /// <summary>
            /// The connection is opened on first use and then reused for every later recipe load of
            /// this handler.
            /// </summary>
            public OleDbConnection Connection => connection ?? (connection = this.projectFileInfo.OpenNewDbConnection());

            public void LoadRecipeMembers(RecipeExt recipe)
            {
                // Locking the recipe keeps two concurrent loaders from both seeing an empty item
                // list and adding the members twice. Members are only loaded while the list is
                // empty, so later calls do nothing.
                lock (recipe)
                {
                    if (recipe.Items.Count <= 0)
                    {
                        recipe.Items.AddRange(Connection
                            .GetRecipeMembers(recipe.Mdb)
                            .Select(RecipeItemExt.Create));
                    }
                }
            }
        }
    }
}
