/*
 * Routes trend and archive requests to a server adapter picked by alias, raises trend and archive
 * events through a synchronization context, and returns parts of the loaded project model by
 * requested type. Each public trend method passes a lambda to CallServerAdapterFunctionAsync,
 * which resolves the proxy with GetServer, opens a duration tracker keyed by the calling method's
 * name, and hands off to CallServerAdapterFunctionCore. The core returns the default value when
 * the proxy is missing or disconnected, or when a viewer client tries a write call. Calls on an
 * in-process proxy run on a shared concurrent scheduler. Trace groups are read from
 * ServerProxyTraceSource attributes into a static dictionary when the type initializes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Resources;
using RaldeRen.Runtime;
using RaldeRen.RuntimeManagement;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.RuntimeFile;
using NLog;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// This class provides the client interface used by the RaldeRen client COM objects through TOM
    /// It is partly implemented in PDBLinkCall.cs for some general and internal stuff and in several PDBLink.*.cs files containing the actual implementations

    /// </summary>
    public partial class PDBLinker : IPDBLinkRun, IPDBLinkBase, IPDBLinkEvents, IPDBLinkEventForwarder
    {

        /// <summary>
        /// Static, so one scheduler pair is shared by every PDBLinker instance; only its
        /// ConcurrentScheduler is used in this file, through concurrentTaskFactory.
        /// </summary>
        private static readonly ConcurrentExclusiveSchedulerPair scheduler = new ConcurrentExclusiveSchedulerPair();

        private RuntimeProxyCollection runtimeProxies = new RuntimeProxyCollection();
        private readonly Dictionary<int, RtLocalizedTextCollectionContainer> runtimeLanguages = new Dictionary<int, RtLocalizedTextCollectionContainer>();
        private ConcurrentDictionary<ValueTuple<IServerAdapter, string>, object> multiRequestCollectors = new ConcurrentDictionary<ValueTuple<IServerAdapter, string>, object>();
        /// <summary>
        /// Work started here runs on the shared concurrent scheduler; HideScheduler makes that work
        /// see the default scheduler as current, so tasks it starts itself do not land on the
        /// concurrent scheduler, and DenyChildAttach keeps its child tasks from attaching to it.
        /// </summary>
        private readonly TaskFactory concurrentTaskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.DenyChildAttach | TaskCreationOptions.HideScheduler, TaskContinuationOptions.DenyChildAttach | TaskContinuationOptions.HideScheduler, scheduler.ConcurrentScheduler);
        private readonly CancellationTokenSource startTaskCancellationTokenSource = new CancellationTokenSource();

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private static readonly ServerProxyTraceSource serverProxyTraceSource = new ServerProxyTraceSource();
        /// <summary>
        /// Built once when the type initializes, by reflecting over public instance methods;
        /// GetServerProxyFunctionTracker uses it to pick a trace group from the caller's method
        /// name.
        /// </summary>
        private static readonly Dictionary<string, ServerProxyTraceGroups> functionNameToTraceGroup = CreateFunctionNameToServerProxyTraceGroupsDictionary();

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> WriteArchiveEntryAsync(string strServer, string strArchive, string strFile, string strSection, string strEntry, object value)
        {
            // Passing true marks this as a write: for a viewer client the core logs a warning and
            // returns false without calling the adapter.
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => ((ITrendAdapter)remIf).WriteArchiveConfigEntryAsync(ci, strArchive, strFile, strSection, strEntry, value), true);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<string[]> EnumArchiveSectionsAsync(string strServer, string strArchive, string strFile)
        {
            // Read call with no write flag, so viewers may use it; if the server is unknown or
            // disconnected the result is null rather than an exception.
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => ((ITrendAdapter)remIf).GetArchiveConfigSectionsAsync(ci, strArchive, strFile));
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<RemArchiveConfigEntry[]> GetArchiveConfigEntriesAsync(string strServer, string strArchive, string strFile, string strSection)
        {
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => ((ITrendAdapter)remIf).GetArchiveConfigEntriesAsync(ci, strArchive, strFile, strSection));
        }


        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> DeleteArchiveSectionAsync(string strServer, string strArchive, string strFile, string strSection)
        {
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => ((ITrendAdapter)remIf).RemoveArchiveConfigSectionAsync(ci, strArchive, strFile, strSection), true);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> DeleteArchiveEntryAsync(string strServer, string strArchive, string strFile, string strSection, string strEntry)
        {
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => ((ITrendAdapter)remIf).RemoveArchiveConfigEntryAsync(ci, strArchive, strFile, strSection, strEntry), true);
        }
        
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<int> AddArchiveNoteAsync(string strServer, string strArchive, string strFile, object xStamp, string strNote)
        {
            // Not flagged as a write, so a viewer client reaches the adapter here; the default
            // result on a missing server is 0.
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => ((ITrendAdapter)remIf).AddArchiveNoteAsync(ci, strArchive, strFile, xStamp, strNote));
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<RemArchiveNote[]> GetArchiveNotesAsync(string strServer, string strArchive, RemClause[] filter)
        {
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => ((ITrendAdapter)remIf).GetArchiveNotesAsync(ci, strArchive, filter));
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> RecordTrendSampleAsync(string strServer, string strArchive, string[] strTrends)
        {
            // The adapter is cast to ITrendAdapter inside the lambda, so a server adapter that
            // does not implement it throws InvalidCastException inside the core's try block, where
            // it is logged and false is returned.
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => ((ITrendAdapter)remIf).RecordTrendSampleAsync(ci, strArchive, strTrends), true);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> StoreTrendSamplesAsync(string strServer, string strArchive, string strTrend, object[] xValues, object[] yValues)
        {
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => ((ITrendAdapter)remIf).StoreTrendSamplesAsync(ci, strArchive, strTrend, xValues, yValues), true);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> StoreTrendSamplesAsync(string strServer, string strItem, object[] xValues, object[] yValues)
        {
            // Overload keyed by a single item instead of archive plus trend; both overloads share
            // the name StoreTrendSamplesAsync and therefore one trace-group entry.
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => ((ITrendAdapter)remIf).StoreTrendSamplesOfVariableAsync(ci, strItem, xValues, yValues), true);
        }

        /// <summary>
        /// The token is not passed to the adapter call; it is only applied to the returned task
        /// through WithCancellation.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<RemGetHistoricalTrendDataResult> GetHistoricalTrendDataAsync(string serverAlias, string strArchive, string[] strTrends, string strFile, object xFrom, object xTo, int nMaxSamples, CancellationToken cancellationToken = default(CancellationToken))
            => CallServerAdapterFunctionAsync(serverAlias, (remIf, ci) => ((ITrendAdapter)remIf).GetHistoricalTrendDataAsync(ci, strArchive, strTrends, strFile, xFrom, xTo, nMaxSamples)).WithCancellation(cancellationToken);

        public void FireTrendDataRecorded(PDBTrendDataRecordedEventArgs e)
        {
            // Goes through InvokeSynchronized, so an exception thrown by a subscriber is logged
            // instead of reaching the caller.
            InvokeSynchronized(() => TrendDataRecorded?.Invoke(this, e));
        }

        public void FireArchiveFileChanged(PDBArchiveFileChangedEventArgs e)
        {
            InvokeSynchronized(() => ArchiveFileChanged?.Invoke(this, e));
        }

        public void FireTextFormatsChanged(PDBTextFormatsChangedEventArgs e)
        {
            InvokeSynchronized(() => TextFormatsChanged?.Invoke(this, e));
        }

        public event EventHandler<PDBSystemShutdownEventArgs> SystemShutdownRequestedEvent;
        public event EventHandler<PDBSystemConnectionEventArgs> SystemConnectionEvent;
        public event EventHandler<PDBValueChangeEventArgs> ValueChangeEvent;
        public event EventHandler<PDBUserIdleEventArgs> UserIdleEvent;
        public event EventHandler<PDBRightsModifiedEventArgs> RightsModifiedEvent;
        public event EventHandler<PDBGroupsModifiedEventArgs> GroupsModifiedEvent;
        public event EventHandler<PDBUsersModifiedEventArgs> UsersModifiedEvent;
        public event EventHandler<PDBChangeAlarmEventArgs> ChangeAlarmEvent;
        public event EventHandler<PDBStorageChangedEventArgs> StorageChanged;
        public event EventHandler<PDBLoggingEventsModifiedEventArgs> LoggingEventsModified;
        public event EventHandler<PDBLoggingCategoriesModifiedEventArgs> LoggingCategoriesModified;
        public event EventHandler<PDBRecipeLockStateChangedEventArgs> RecipeLockStateChangedEvent;
        public event EventHandler<PDBRecipeTriggeredEventArgs> RecipeTriggered;
        public event EventHandler<PDBTrendDataRecordedEventArgs> TrendDataRecorded;
        public event EventHandler<PDBArchiveFileChangedEventArgs> ArchiveFileChanged;
        public event EventHandler<PDBTextFormatsChangedEventArgs> TextFormatsChanged;

        /// <summary>
        /// False when Configuration is null, which lets GetServer take the single-proxy shortcut
        /// before Configuration is touched.
        /// </summary>
        public bool MultipleServerEnabled => Configuration != null && Configuration.MultipleServerEnabled;

        /// <summary>
        /// Resolves an alias to a connected proxy, or null. Example: with an empty alias, multiple
        /// servers disabled and exactly one proxy, that proxy is returned if connected; otherwise
        /// the configured default server name is looked up. Unknown or disconnected servers give
        /// null.
        /// </summary>
        private IServerProxy GetServer(string serverAlias)
        {
            IServerProxy remServer = null;
            if (string.IsNullOrEmpty(serverAlias))
            {
                if (!MultipleServerEnabled && runtimeProxies.Count == 1)
                {
                    remServer = runtimeProxies[0];
                    // With an empty alias and one proxy, a disconnected proxy gives null here
                    // without falling back to the default server name.
                    return remServer.IsConnected ? runtimeProxies[0] : null;
                }

                serverAlias = Configuration.GetDefaultServerName();
            }

            if (runtimeProxies.Contains(serverAlias))
            {
                remServer = runtimeProxies[serverAlias];
            }

            // A null result makes CallServerAdapterFunctionCore return the caller's default value
            // instead of calling the adapter.
            if (remServer == null || !remServer.IsConnected)
                return null;

            return remServer;
        }

        /// <summary>
        /// Unlike GetServer this does not check IsConnected; CallServerAdapterFunctionCore performs
        /// that check before using the proxy.
        /// </summary>
        private IServerProxy GetUserManagerProxy()
        {
            string serverAlias = Configuration.GetDefaultSystemServerName(RemRaldeRenServers.UserManagerServer);

            if (runtimeProxies.Contains(serverAlias))
            {
                return runtimeProxies[serverAlias];
            }

            return null;
        }

        private void HandleRuntimeException(IServerProxy remServer, string methodName, Exception e)
        {
            // Only the server name, method name and exception message are logged; the exception
            // itself is not rethrown.
            SystemLog(PDBEventSource.System, LogLevel.Error,
                "Error on internal function call '"
                + remServer.Name + ":" + methodName + "': " + e.Message);
        }

        /// <summary>
        /// Runs an event-raising action inline when m_bNoSyncContext is set, otherwise posts it to
        /// m_SyncContext. If neither applies the action is not run at all.
        /// </summary>
        private void InvokeSynchronized(Action action)
        {
            // The wrapper catches handler exceptions so a failing subscriber cannot break the
            // caller or the synchronization context's message loop.
            Action catchedAction = () =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    SystemLog(PDBEventSource.System, LogLevel.Error,
                        "Error on internal function call '"
                        + action.Method.Name + "': " + e.Message);
                }
            };

            if (m_bNoSyncContext)
            {
                catchedAction();
            }
            else if (m_SyncContext != null)
            {
                // Post returns immediately, so the Fire methods return before subscribers run;
                // handlers later run on the context's thread.
                m_SyncContext.Post((s) => catchedAction(), null);
            }
        }

        /// <summary>
        /// functionName defaults to the public caller's name, for example "WriteArchiveEntryAsync".
        /// The tracker here spans the awaited call, so the measured duration covers the whole
        /// remote operation.
        /// </summary>
        private async Task<TRes> CallServerAdapterFunctionAsync<TRes>(string serverAlias, Func<IServerAdapter, RemClientInformation, Task<TRes>> function, bool requireWriteAccess = false, [CallerMemberName] string functionName = null)
        {
            IServerProxy remServer = GetServer(serverAlias);
            using (GetServerProxyFunctionTracker(functionName))
            {
                // functionName is passed as null so the core does not open a second tracker for
                // the same call.
                return await CallServerAdapterFunctionCore(remServer, function, requireWriteAccess, defaultValue: default, functionName: null).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Targets the user-manager server from configuration rather than an alias; defaultResult
        /// lets callers choose what is returned when the call is skipped.
        /// </summary>
        private Task<TRes> CallUserManagerFunctionAsync<TRes>(Func<IServerAdapter, RemClientInformation, Task<TRes>> function, bool requireWriteAccess = false, TRes defaultResult = default, [CallerMemberName] string functionName = null)
        {
            IServerProxy remServer = GetUserManagerProxy();
            return CallServerAdapterFunctionCore(remServer, function, requireWriteAccess, defaultResult, functionName);
        }

        private Task<TRes> CallServerAdapterFunctionCore<TRes>(IServerProxy remServer, Func<IServerAdapter, RemClientInformation, Task<TRes>> function, bool requireWriteAccess = false, TRes defaultValue = default, [CallerMemberName] string functionName = null)
        {
            // This method is not async, so the using block ends as soon as a task is returned; a
            // tracker opened here covers starting the call, not waiting for it.
            using (GetServerProxyFunctionTracker(functionName))
            {
                // Covers an unknown alias (null), a dropped connection and a proxy without a
                // server adapter; callers receive defaultValue, such as false, null or 0.
                if (remServer == null || !remServer.IsConnected || remServer.Server == null)
                {
                    return Task.FromResult(defaultValue);
                }

                // Write calls are refused for viewer clients and logged as a warning, returning
                // the same default value as a missing server.
                if (requireWriteAccess && m_bViewer)
                {
                    SystemLog(PDBEventSource.System, LogLevel.Warn, $"{functionName}: viewer clients are not allowed to influence the process");
                    return Task.FromResult(defaultValue);
                }

                try
                {
                    if (remServer.Server != null)
                    {
                        // In-process adapters are started on the shared concurrent scheduler;
                        // Unwrap turns the Task<Task<TRes>> from StartNew into a Task<TRes> that
                        // completes when the adapter's task does.
                        if (remServer is ServerProxyInProc)
                        {
                            // Note: Only runtime calls are supposed to be asynchronous. If there are other calls with
                            // asynchronous functions, the call instigator might require a specific concurrent task scheduler 
                            // or another context captured by the continuation. In that case, one would need to unwrap 'concurrentTaskFactory.StartNew()'
                            // using await or TaskCompletionSource and capture the new context.
                            return concurrentTaskFactory.StartNew(() => function(remServer.Server, this.Settings.GetClientInformation()), TaskCreationOptions.RunContinuationsAsynchronously).Unwrap();
                        }
                        else
                        { 
                            // Remote proxies are called directly on the caller's thread; only
                            // exceptions thrown synchronously before a task is returned reach the
                            // catch below, while faults of the returned task pass through to the
                            // caller.
                            return function(remServer.Server, this.Settings.GetClientInformation());
                        }
                    }
                }
                catch (Exception e)
                {
                    // function.Method.Name is the lambda's method name, not the public method's,
                    // so the log shows the server name plus that name.
                    HandleRuntimeException(remServer, function.Method.Name, e);
                }
                return Task.FromResult(defaultValue);
            }
        }

        /// <summary>
        /// Returns null for an empty name; a using statement accepts null, so callers need no
        /// special case. Names not found in the dictionary fall back to DefaultGroup.
        /// </summary>
        private static IDisposable GetServerProxyFunctionTracker(string functionName)
        {
            if (string.IsNullOrEmpty(functionName))
                return null;

            var group = functionNameToTraceGroup.ContainsKey(functionName) ? functionNameToTraceGroup[functionName] : ServerProxyTraceGroups.DefaultGroup;
            return DebugTrace.GetDurationTracker(serverProxyTraceSource.ModuleName, group, functionName);
        }
        /// <summary>
        /// The ContainsKey guard keeps overloads such as the two StoreTrendSamplesAsync methods
        /// from throwing on a duplicate key; the first overload found sets the group.
        /// </summary>
        private static Dictionary<string, ServerProxyTraceGroups> CreateFunctionNameToServerProxyTraceGroupsDictionary()
        {
            Dictionary<string, ServerProxyTraceGroups> result = new Dictionary<string, ServerProxyTraceGroups>();
            foreach (var mi in typeof(PDBLinker).GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                var attr = mi.GetCustomAttribute<ServerProxyTraceSourceAttribute>();
                if (attr != null && !result.ContainsKey(mi.Name))
                {
                    result.Add(mi.Name, attr.Group);
                }
            }
            return result;
        }
        public bool IsWebProject
        {
            // Null-conditional access makes both comparisons false when Settings is null, so the
            // result is false.
            get => Settings?.ApplicationType == ClientApplicationTypes.WebApp || Settings?.ProductType == ProductTypes.Web;
        }

        /// <summary>
        /// Picks a project-model object by exact type match of T. If no project file is loaded,
        /// every T, supported or not, returns default without throwing; otherwise an unsupported
        /// type throws NotSupportedException.
        /// </summary>
        public T GetConfigurationObject<T>()
        {
            if (projectFile == null)
            {
                return default(T);
            }

            var type = typeof(T);
            if (type == typeof(RaldeRen.ProjectFileModel.MultiplexerCollection))
            {
                if (projectFile != null)
                {
                    // Multiplexers come from the variable system; if the project has no such
                    // system the method falls through and returns default.
                    VariableSystem vs = projectFile.GetSystemOrDefault<VariableSystem>();
                    if (vs != null)
                        return (T)(object)vs.Multiplexers;
                }
            }
            else if (type == typeof(RaldeRen.ProjectFileModel.FontTypeCollection))
            {
                if (projectFile != null)
                {
                    LanguageSystem vs = projectFile.GetSystemOrDefault<LanguageSystem>();
                    if (vs != null)
                        return (T)(object)vs.FontTypes;
                }
            }
            else if (type == typeof(RaldeRen.ProjectFileModel.ClientConfig))
            {
                if (projectFile != null)
                {
                    ProjectSystem vs = projectFile.GetSystemOrDefault<ProjectSystem>();
                    if (vs != null)
                        return (T)(object)vs.ClientConfig;
                }
            }
            else if (type == typeof(RaldeRen.ProjectFileModel.GlobalConfig))
            {
                if (projectFile != null)
                {
                    ProjectSystem vs = projectFile.GetSystemOrDefault<ProjectSystem>();
                    if (vs != null)
                        return (T)(object)vs.GlobalConfig;
                }
            }
            else if (type == typeof(RaldeRen.ProjectFileModel.ProjectFile))
            {
                if (projectFile != null)
                    return (T)(object)projectFile;
            }
            else if (type == typeof(RaldeRen.Runtime.RuntimeFile.IRuntimeObjectFile))
            {
                // Gated on projectFile, not on runtimeObjectFile, so this returns whatever
                // runtimeObjectFile currently holds, including null.
                if (projectFile != null)
                    return (T)(object)runtimeObjectFile;
            }
            else
            {
                // unsupported type
                throw new NotSupportedException(typeof(T).FullName);
            }

            // Reached when a supported type was asked for but the owning system was absent from
            // the project file.
            return default(T);
        }
    }
}
