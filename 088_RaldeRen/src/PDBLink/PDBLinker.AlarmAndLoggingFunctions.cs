/*
 * Forwards alarm, alarm-note, alarm-file and logging calls to the server that a server alias
 * names. Almost every method hands CallServerAdapterFunctionAsync the alias and a lambda that
 * receives the server adapter and a client-information value (`ci` or `info`), and returns that
 * call's task unchanged. The alarm-file methods all address the alarm server's storage through the
 * same pair: the `AlarmServer` name as a string and the `ALARM_FILEMANAGER_CONFIG` configuration.
 * The two historical queries get back a stream object instead of a plain result: they wait for it
 * to complete, check its status, read it into an array and close it. GetServerInfoAsync talks to
 * the server proxy directly, and the Fire methods raise this class's alarm and storage events
 * through InvokeSynchronized.
 */
namespace RaldeRen.PDBLink
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using RaldeRen.Communication.NetCommand;
    using RaldeRen.NetCommands;
    using RaldeRen.RemoteService;
    using RaldeRen.Runtime;
    using RaldeRen.RuntimeManagement;

    using StreamOperationStatus = RaldeRen.Communication.NetCommand.StreamOperationStatus;

    /// <summary>
    /// The 'PDB Linking' enables computers to call PDB functionality from remote clients.
    /// </summary>
    public partial class PDBLinker : IPDBLinkRun, IPDBLinkBase, IPDBLinkEvents, IPDBLinkEventForwarder
    {
        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> AcknowledgeAlarmAsync(string strServer, string strName, DateTime dtTimestamp)
        {
            // The alarm is identified by its name and timestamp, with no alarm text. The trailing
            // `true` goes to the adapter helper unchanged, as in the other calls here that pass
            // it.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.AcknowledgeAlarmAsync(ci, strName, alarmText: null, timestamp: dtTimestamp), true);
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<uint> CreateAlarmAsync(string strServer, RemCustomAlarm alarmDef) => this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.CreateAlarmAsync(ci, alarmDef), true);

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<string> GetAlarmFilepathAsync(string strServer)
        {
            // Asks the alarm server for the current directory of its alarm file-manager
            // configuration. The string comes back exactly as the server reports it.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetCurrentDirectoryAsync(ci, RemRaldeRenServers.AlarmServer.ToString(), ALARM_FILEMANAGER_CONFIG));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<string[]> GetLoggingStorageHandlerNames(string strServer)
        {
            // Unlike the other alarm-server calls, this one passes only the server name and no
            // file-manager configuration. The server therefore lists storage handlers for the
            // whole alarm server.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetStorageHandlerNamesAsync(ci, RemRaldeRenServers.AlarmServer.ToString()));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public async Task<bool> SetAlarmFilepathAsync(string strServer, string strNewPath)
        {
            // The caller gets true for every RemChangeDirectorySuccess value except Failed, so any
            // non-failing outcome counts as success. The server's detailed result is dropped.
            return (await this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.ChangeCurrentDirectoryAsync(ci, RemRaldeRenServers.AlarmServer.ToString(), ALARM_FILEMANAGER_CONFIG, newDirectory: strNewPath)).ConfigureAwait(false)) != RemChangeDirectorySuccess.Failed;
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<string> GetCurrentAlarmFileAsync(string strServer)
        {
            // Returns the name of the storage the alarm file manager is currently writing to. It
            // is read from the same configuration that GetAlarmFilepathAsync and
            // SetAlarmFilepathAsync use.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetCurrentStorageNameAsync(ci, RemRaldeRenServers.AlarmServer.ToString(), ALARM_FILEMANAGER_CONFIG));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<RemStartNewStorageSuccess> SetNextAlarmFileAsync(string strServer, string strFilename)
        {
            // Starts a new alarm storage under the given file name, passing no historical name.
            // The server's RemStartNewStorageSuccess result reaches the caller unmapped.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.StartNewStorageAsync(ci, RemRaldeRenServers.AlarmServer.ToString(), ALARM_FILEMANAGER_CONFIG, fileName: strFilename, historicalName: null));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public async Task<RemStoredAlarm[]> GetHistoricalAlarmsAsync(string serverAlias, RemClause[] filter, IProgress<RemGetHistoricalAlarmsAsyncProgress> progress = null, CancellationToken token = default(CancellationToken))
        {
            // The adapter call returns a stream of stored alarms. The `using` block disposes it on
            // every exit path, including the exceptions thrown below.
            using (var dynamicStream = await this.CallServerAdapterFunctionAsync(serverAlias, (remIf, ci) => remIf.GetHistoricalAlarmsAsync(ci, filter)).ConfigureAwait(false))
            {
                // The whole stream must finish before its Status is checked. Reading happens only
                // after that, so the result is never a partial set.
                await dynamicStream.Completion.ConfigureAwait(false);

                // A stream that ended as Canceled becomes an OperationCanceledException. Callers
                // can then handle it like any other cancelled task.
                if (dynamicStream.Status == StreamOperationStatus.Canceled)
                {
                    throw new OperationCanceledException();
                }

                if (dynamicStream.Status == StreamOperationStatus.Faulted)
                {
                    throw new ApplicationException("UNDONE");
                }

                // Once the stream has completed without cancellation or fault, all remaining
                // alarms are gathered into one array.
                var alarms = await dynamicStream.ReadToEndAsync().ConfigureAwait(false);

                // Closes the stream explicitly before returning. Disposal by the `using` block
                // still follows.
                await dynamicStream.CloseAsync().ConfigureAwait(false);

                return alarms;
            }
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<string[]> EnumAlarmFilesAsync(string strServer)
        {
            // Lists the storage names under the alarm file-manager configuration.
            // GetAlarmFileInfoAsync and the note methods accept these names.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetStorageNamesAsync(ci, RemRaldeRenServers.AlarmServer.ToString(), ALARM_FILEMANAGER_CONFIG));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<RemStorageInfo> GetAlarmFileInfoAsync(string strServer, string strFilename)
        {
            // The file name is sent as the storage name, and the server returns the details of
            // that one storage.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetStorageInfoAsync(ci, RemRaldeRenServers.AlarmServer.ToString(), ALARM_FILEMANAGER_CONFIG, storageName: strFilename));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<int> AddAlarmNoteAsync(string strServer, string strFilename, int historicalAlarmId, DateTime dtTimestamp, string strNote)
        {
            // The note is attached to a historical alarm, found by its id within the named alarm
            // file. The returned int comes from the server unchanged.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.AddAlarmNoteAsync(ci, strFilename, historicalAlarmId, dtTimestamp, strNote));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> RemoveAlarmNoteAsync(string strServer, string strFilename, int noteId)
        {
            // A note is found by file name and note id. The server's bool answer is returned as
            // is.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.RemoveAlarmNoteAsync(ci, strFilename, noteId), true);
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> ChangeAlarmNoteAsync(string strServer, string strFilename, int noteId, string strNote)
        {
            // Replaces the text of an existing note, found by file name and note id.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.ChangeAlarmNoteAsync(ci, strFilename, noteId, strNote), true);
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<RemHistoricalNote[]> GetAlarmFileNotesAsync(string strServer, string strFilename, RemClause[] datafilter)
        {
            // Sends the clause array to the server as given, to filter the notes of one alarm
            // file.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetAlarmFileNotesAsync(ci, strFilename, datafilter));
        }

        /// <inheritdoc/>
        public Task<RemProjectDataBasePropertyBase[]> GetItemPropertiesAsync(string serverAlias, string itemKey)
        {
            // The client-information argument is ignored here. Only the item key reaches the
            // server.
            return this.CallServerAdapterFunctionAsync(serverAlias, (remIf, ci) => remIf.GetItemPropertiesAsync(itemKey));
        }

        /// <inheritdoc/>
        public Task<RemParameter[]> GetAttachedParametersAsync(string serverAlias, string parameterKey)
        {
            // As with item properties, `ci` is not passed on. The parameter key alone selects the
            // attached parameters.
            return this.CallServerAdapterFunctionAsync(serverAlias, (remIf, ci) => remIf.GetAttachedParametersAsync(parameterKey));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<RemChangedAlarmsResult> ChangeActivatedAlarmsAsync(string serverAlias, IEnumerable<RemAlarmStateInfo> changeAlarm)
        {
            // Changes always get historical entries. The sequence is materialised once into an
            // array when the call runs, and a null sequence throws ArgumentNullException at that
            // point.
            return this.CallServerAdapterFunctionAsync(serverAlias, (server, ci) => server.ChangeActivatedAlarmsAsync(ci, alarmChanges: changeAlarm.ToArray(), skipHistoricalEntries: false));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<RemActivatedAlarmsResult> SetActivatedAlarmsAsync(string serverAlias, IEnumerable<RemAlarmStateInfo> newAlarm, bool createHistoricalEntries)
        {
            // The server flag is the inverse of the caller's flag: asking for historical entries
            // sends skipHistoricalEntries false, and skipping them sends true.
            return this.CallServerAdapterFunctionAsync(serverAlias, (server, ci) => server.SetActivatedAlarmsAsync(ci, activatedAlarms: newAlarm.ToArray(), skipHistoricalEntries: !createHistoricalEntries));
        }

        /// <inheritdoc/>
        public async Task<PDBServerInfo> GetServerInfoAsync(string serverAlias)
        {
            // If the alias does not resolve to an IRemoteServerProxy, the method reports Running
            // and sets no language fields. It makes no remote call in that case.
            if (!(this.GetServer(serverAlias) is IRemoteServerProxy server))
            {
                return new PDBServerInfo { Status = PDBProjectServerStatus.Running };
            }

            // GetStatusAsync is started through Task.Run, so the status request begins on a
            // thread-pool thread rather than the caller's context.
            var info = new PDBServerInfo
            {
                Status = await Task.Run(() => server.GetStatusAsync()).ConfigureAwait(false),
            };

            // Language data is fetched only from a running server. For any other status, the info
            // carries that status and nothing else.
            if (info.Status != PDBProjectServerStatus.Running)
            {
                return info;
            }

            // The local client information goes with the language request. The reply then fills
            // the system language, the language list and the time-zone offset.
            var clientInformation = Settings.GetClientInformation();
            var languageInformation = await Task.Run(() => server.Server.GetLanguageInformationAsync(clientInformation)).ConfigureAwait(false);
            info.SystemLanguage = languageInformation.SystemLanguage;
            info.Languages = languageInformation.Languages;
            info.TimeZoneOffset = languageInformation.TimeZoneOffset;

            return info;
        }

        /// <summary>
        /// This event is fired when one or more activated alarms are changed.
        /// </summary>
        /// <param name="e">The event argument.</param>
        public void FireChangedAlarms(PDBChangeAlarmEventArgs e)
        {
            // The null-conditional invoke makes this do nothing when no handler is subscribed.
            // InvokeSynchronized decides where the handlers run.
            this.InvokeSynchronized(() => this.ChangeAlarmEvent?.Invoke(this, e));
        }

        /// <summary>
        /// Fires the StorageChanged event.
        /// </summary>
        /// <param name="e">The event argument.</param>
        public void FireStorageChanged(PDBStorageChangedEventArgs e)
        {
            // Follows the same pattern as FireChangedAlarms, but for storage changes.
            this.InvokeSynchronized(() => this.StorageChanged?.Invoke(this, e));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<string[]> GetLogCategoryFullNamesAsync(string strServer)
        {
            // Returns the full names of all log categories. GetLogEventNamesAsync and the
            // activation calls take these names.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetLogCategoryFullNamesAsync(ci));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<string[]> GetLogEventNamesAsync(string strServer, string categoryFullName)
        {
            // Lists the event names under one log category, given by its full name.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetLogEventNamesAsync(ci, categoryFullName));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<RemLoggingCategory[]> GetLogCategoriesAsync(string strServer, string[] categoryFullNames)
        {
            // Fetches category definitions for the given full names in a single remote call.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetLogCategoriesAsync(ci, categoryFullNames));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<RemEventCollection> GetLogEventsAsync(string strServer, string categoryFullName, string[] eventNames)
        {
            // Returns the events of one category, restricted to the named events.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetLogEventsAsync(ci, categoryFullName, eventNames));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<bool> AddLogCategoryAsync(string strServer, RemLoggingCategoryDefinition logCategory, bool store)
        {
            // The `store` flag is forwarded to the server unchanged alongside the category
            // definition.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.AddLogCategoryAsync(ci, logCategory, store));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<bool> AddLogEventsAsync(string strServer, RemEventCollection logEvents, bool store)
        {
            // Follows the same forwarding pattern. Only the lambda's parameter names differ.
            return this.CallServerAdapterFunctionAsync(strServer, (adapter, info) => adapter.AddLogEventsAsync(info, logEvents, store));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<RemEventActivationCollection> GetLogEventActivationsAsync(string strServer, string categoryFullName, string[] eventFullNames)
        {
            // Gets the activation state of the named events within one category.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetLogEventActivationsAsync(ci, categoryFullName, eventFullNames));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<RemCategoryActivation> GetLogCategoryActivationAsync(string strServer, string categoryFullName)
        {
            // Gets the activation state of the category as a whole, not of its individual events.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetLogCategoryActivationAsync(ci, categoryFullName));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<bool> SetLogActivationsAsync(string strServer, RemLogActivation[] activations, bool store)
        {
            // Sends all activations in one array, with the same `store` flag applied to each.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.SetLogActivationsAsync(ci, activations, store));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<RemLogSuccess[]> LogAsync(string strServer, RemLoggingEntry[] logEntries)
        {
            // The server answers with one RemLogSuccess array, and it is returned to the caller
            // unchanged.
            return this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.LogAsync(ci, logEntries));
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public async Task<RemHistoricalLoggingEntry[]> GetHistoricalLogDataAsync(string strServer, RemClause[] filter, IProgress<RemGetHistoricalLogDataProgress> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Works like GetHistoricalAlarmsAsync: it waits for completion, checks the status,
            // reads everything, then closes the stream.
            using (var dynamicStream = await this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetHistoricalLogDataAsync(ci, filter)).ConfigureAwait(false))
            {
                await dynamicStream.Completion.ConfigureAwait(false);

                // Cancellation on the server-side stream becomes an OperationCanceledException for
                // the caller.
                if (dynamicStream.Status == StreamOperationStatus.Canceled)
                {
                    throw new OperationCanceledException();
                }

                if (dynamicStream.Status == StreamOperationStatus.Faulted)
                {
                    // A faulted stream surfaces as a general Exception carrying a fixed message.
                    // No entries are returned in that case.
                    throw new Exception("Operation to build historical log data stream failed");
                }

                // After a successful completion, all historical log entries are read into one
                // array.
                var entries = await dynamicStream.ReadToEndAsync().ConfigureAwait(false);

                await dynamicStream.CloseAsync().ConfigureAwait(false);

                return entries;
            }
        }

        /// <inheritdoc/>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
        public Task<RemHistoricalNote[]> GetLogNotesAsync(string strServer, RemStorage logFile, RemClause[] filter)
        {
            // Unlike the alarm note query, this one takes a RemStorage object rather than a
            // file-name string. It forwards that object with the clause filter.
            return this.CallServerAdapterFunctionAsync(strServer, (adapter, info) => adapter.GetLogNotesAsync(info, logFile, filter));
        }
    }
}
