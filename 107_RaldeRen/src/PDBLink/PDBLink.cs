/*
 * Public contracts for a client that talks to one or more runtime servers. IPDBLinkRun gathers
 * startup and shutdown, remote-object access and client configuration, plus calls grouped by area:
 * data access by item handle, units, users and rights, alarms, logging, recipes, archives and
 * trends. IPDBUnitClass describes a unit class through settable properties. Most calls name their
 * target server with a leading string; the client text-format calls and the whole user-management
 * group take none. Apart from properties and a few synchronous members for channels, remote
 * objects, client configuration and running forms, every method returns a Task and gives its
 * result only once awaited.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.RemoteService;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Inherits IPDBLinkBase and IPDBLinkEvents, so an implementer must supply their members too.
    /// The server is always passed as a string, but its name varies: remote-object members call it
    /// serverName, most data calls serverAlias, and the logging group strServer.
    /// </summary>
    public interface IPDBLinkRun : IPDBLinkBase, IPDBLinkEvents
    {
        /// <summary>
        /// Unlike IRemoteObject.GetChannelClient, this takes a serverName argument.
        /// </summary>
        ChannelClient GetChannelClient(string serverName);

        /// <summary>
        /// Synchronous twin of GetRemoteObjectAsync with the same parameters; the bool is named
        /// fromServer here, where IRemoteObject names it useServerProjectId.
        /// </summary>
        T GetRemoteObject<T>(string serverName, string name, bool fromServer);

        Task<T> GetRemoteObjectAsync<T>(string serverName, string name, bool fromServer);

        /// <summary>
        /// No parameter mentions T, so the type argument must be written explicitly at each call.
        /// </summary>
        string[] GetRemoteObjectNames<T>(string serverName, bool fromServer);

        /// <summary>
        /// T is inferred from serverObject; the result is typed object, so callers must cast it.
        /// </summary>
        object RegisterRemoteObject<T>(T serverObject, string serverName, string name);

        /// <summary>
        /// Returns void, unlike IRemoteObject.UnregisterRemoteObject, so callers get no success
        /// flag.
        /// </summary>
        void UnregisterRemoteObject<T>(T serverObject, string serverName);
        /// <summary>
        /// Both overloads yield a StartResult, where Succeeded is 0 and each failure code is
        /// negative; for example, NoServerConfiguration is -112.
        /// </summary>
        Task<StartResult> StartAsync(ClientSettings settings);
        /// <summary>
        /// Same as the first overload but also passes an explicit ClientConfig.
        /// </summary>
        Task<StartResult> StartAsync(ClientSettings settings, ClientConfig config);
        Task ShutdownAsync();
        /// <summary>
        /// Settable, unlike the read-only ConnectionTimeout and MultipleServerEnabled; the
        /// interface states no unit for these ints.
        /// </summary>
        int StartDelay { get; set; }
        int ConnectionTimeout { get; }
        bool MultipleServerEnabled { get; }
        /// <summary>
        /// The client forms take no server; ChangeServerTextFormatsAsync and
        /// ResetServerTextFormatsAsync add a leading strServer and otherwise keep the same
        /// parameters.
        /// </summary>
        Task<bool> ChangeClientTextFormatsAsync(RemChangedTextFormats[] changedTextFormats, bool bSaveSettings);
        /// <summary>
        /// Text keys and LCIDs arrive as two separate arrays.
        /// </summary>
        Task<bool> ResetClientTextFormatsAsync(string[] textKeys, int[] lcids, bool saveChanges);
        /// <summary>
        /// The result is typed object, so the caller casts it to the expected type.
        /// </summary>
        Task<object> GetServerValueAsync(string serverAlias, string strKey);
        Task<bool> ChangeServerTextFormatsAsync(string strServer, RemChangedTextFormats[] changedTextFormats, bool bSaveSettings);
        Task<bool> ResetServerTextFormatsAsync(string strServer, string[] textKeys, int[] lcids, bool saveChanges);
        /// <summary>
        /// The property is named by an expression tree rather than a string, so the compiler checks
        /// it. T is inferred from both arguments: for a selector returning an int property, T is
        /// int and a string value fails to compile.
        /// </summary>
        void SetClientConfigParameter<T>(Expression<Func<ClientConfig, T>> getPropertyExpression, T value);
        Task<RemProjectDataBasePropertyBase[]> GetItemPropertiesAsync(string serverAlias, string itemKey);
        Task<RemParameter[]> GetAttachedParametersAsync(string serverAlias, string parameterKey);
        /// <summary>
        /// Returned as an array, whereas IServerProxy exposes a single ServerProjectConfig as
        /// Configuration.
        /// </summary>
        ServerProjectConfig[] CurrentServerProjectConfig { get; }
        /// <summary>
        /// GetItemNameAsync maps a uint handle to a string and GetItemHandleAsync maps a string to
        /// a uint; later calls take such uint handles singly as hItem or in arrays.
        /// </summary>
        Task<string> GetItemNameAsync(string serverAlias, uint hItem);
        Task<uint> GetItemHandleAsync(string serverAlias, string strName);
        Task<RemVariableTypeInfo> GetVariableTypeInfoAsync(string serverAlias, string variableName);
        Task<RemVariableInfo[]> GetFullVariableInfosAsync(string serverAlias, string[] variableFullNames);
        /// <summary>
        /// Takes a handle and a property name and returns object, leaving the cast to the caller.
        /// </summary>
        Task<object> GetPropertyAsync(string serverAlias, uint hItem, string strProperty);
        /// <summary>
        /// Attach, read and detach all work on arrays of uint handles; AttachAndReadAsync returns
        /// the same RemReadVariableValuesResult type as ReadVariableValuesAsync.
        /// </summary>
        Task<RemAttachResult> AttachVariablesAsync(string serverAlias, uint[] variableHandles);
        Task<RemReadVariableValuesResult> AttachAndReadAsync(string serverAlias, uint[] variableHandles);
        Task<RemDetachResult> DetachVariablesAsync(string serverAlias, uint[] hItems);
        /// <summary>
        /// Only this read has the bAvoidCache flag; AttachAndReadAsync has no such parameter.
        /// </summary>
        Task<RemReadVariableValuesResult> ReadVariableValuesAsync(string serverAlias, uint[] hItems, bool bAvoidCache);
        /// <summary>
        /// Writes take RemValueHandle elements rather than bare uint handles.
        /// </summary>
        Task<RemWriteVariableValuesResult> WriteVariableValuesAsync(string serverAlias, RemValueHandle[] valueHandles);
        Task<string> GetItemAddressAsync(string serverAlias, uint hItem);
        Task<bool> SetItemAddressAsync(string serverAlias, uint hItem, string strAddress);
        /// <summary>
        /// GetUnitClassIdAsync returns an int id for a name; GetUnitAsync and
        /// GetUnitClassSwitchInfoAsync both take an int unitId, and GetUnitAsync also takes a
        /// switchId.
        /// </summary>
        Task<int> GetUnitClassIdAsync(string serverAlias, string strName);
        Task<RemUnit> GetUnitAsync(string serverAlias, int unitId, int switchId);
        Task<RemUnitClassSwitchInfo> GetUnitClassSwitchInfoAsync(string serverAlias, int unitId);
        Task<RemUnitClass> GetDisplayUnitFromItemAsync(string serverAlias, string strItem);
        Task<RemUnitClass> GetProcessUnitFromItemAsync(string serverAlias, string strItem);
        /// <summary>
        /// Synchronous and void, unlike the surrounding calls, and this pair takes no server
        /// argument.
        /// </summary>
        void AddRunningForm(string strForm);
        void RemoveRunningForm(string strForm);
        /// <summary>
        /// From here to MGDeleteUserAsync no call takes a server; users, groups, rights and
        /// machines are named by strings.
        /// </summary>
        Task<RemAuthorizationSystemTypes> GetAuthorizationSystemAsync();
        /// <summary>
        /// ChangePasswordAsync and VerifyPasswordAsync share the order user, new, old; swapping the
        /// last two still compiles but passes the passwords in the wrong roles.
        /// </summary>
        Task<RemChangePasswordResult> ChangePasswordAsync(string strUser, string strNew, string strOld);
        Task<RemVerifyPasswordResult> VerifyPasswordAsync(string strUser, string strNew, string strOld);
        Task<RemAddUserResult> AddUserAsync(RemUserDefinition newUser);
        Task<RemRemoveUserSuccess> RemoveUserAsync(string strUser);
        Task<RemUserInfo> GetUserInfoAsync(string strUser);
        Task<RemChangeUserResult> ChangeUserAsync(RemUserDefinition changedUser);
        Task<RemUserInfo[]> GetUsersAsync();
        Task<string[]> GetUserNamesAsync(string strGroup);
        /// <summary>
        /// VerifyUserAsync and LogOnAsync take the same three strings and return
        /// RemLogOnVerifySuccess; LogOnWithCodeAsync instead takes the code first and then the
        /// password, and returns RemLogOnResult.
        /// </summary>
        Task<RemLogOnVerifySuccess> VerifyUserAsync(string strUser, string strPassword, string strCode);
        Task<RemLogOnVerifySuccess> LogOnAsync(string strUser, string strPassword, string strCode);
        Task<RemLogOnResult> LogOnWithCodeAsync(string strCode, string strPassword);
        Task<bool> LogOffAsync(bool bAuto);
        Task<RemAddGroupSuccess> AddUserGroupAsync(RemUserGroup group);
        Task<RemChangeGroupSuccess> ChangeUserGroupAsync(RemUserGroup group);
        /// <summary>
        /// Batch form of ChangeUserGroupAsync, returning an array of
        /// NamedResult&lt;RemChangeGroupSuccess&gt; instead of a single RemChangeGroupSuccess.
        /// </summary>
        Task<NamedResult<RemChangeGroupSuccess>[]> ChangeUserGroupsAsync(RemUserGroup[] groups);
        Task<RemRemoveGroupSuccess> RemoveUserGroupAsync(string strName);
        Task<RemUserGroup> GetUserGroupAsync(string strName);
        /// <summary>
        /// Takes strUser, whereas GetUserGroupAsync above takes strName.
        /// </summary>
        Task<RemUserGroup> GetAUsersGroupAsync(string strUser);
        Task<RemUserGroup[]> GetUserGroupsAsync();
        Task<RemAddRightSuccess> AddRightAsync(RemRight newRight);
        Task<RemChangeRightSuccess> ChangeRightAsync(RemRight changedRight);
        Task<RemRemoveRightSuccess> RemoveRightAsync(string strName);
        Task<RemRight> GetRightAsync(string strName);
        Task<RemRight[]> GetRightsAsync();
        /// <summary>
        /// The machine-group setters take arrays and return bool; the matching enumerations return
        /// arrays of the same element types.
        /// </summary>
        Task<bool> SetUserGroupsForMachineAsync(string strMachine, RemMGUserGroup[] userAndGroupNames);
        Task<bool> SetMachineGroupsForUserAsync(string strUser, RemMGMachineGroup[] strGroupNameAndMachines);
        Task<RemMGUserGroup[]> EnumUserGroupsForMachineAsync(string strMachine);
        Task<RemMGMachineGroup[]> EnumMachineGroupsForUserAsync(string strUser);
        Task<bool> MGDeleteUserOnMachineAsync(string strUser, string strMachine);
        Task<bool> MGDeleteMachineAsync(string strMachine);
        Task<bool> MGDeleteUserGroupAsync(string strGroup);
        Task<bool> MGDeleteUserAsync(string strUser);
        /// <summary>
        /// Takes a serverAlias, whereas IServerProxy.ConnectToAlarmServerAsync has no parameters.
        /// </summary>
        Task ConnectToAlarmServerAsync(string serverAlias);
        /// <summary>
        /// Class, group and definition lookups return an IReadOnlyStream rather than an array.
        /// </summary>
        Task<IReadOnlyStream<RemAlarmClass>> GetAlarmClassesAsync(string serverAlias);
        Task<IReadOnlyStream<RemAlarmGroup>> GetAlarmGroupsAsync(string serverAlias);
        Task<IReadOnlyStream<RemAlarmDef>> GetAlarmDefsAsync(string serverAlias);
        /// <summary>
        /// Single-alarm set, clear and acknowledge each come in two overloads, by uint ID or by
        /// string name; every call down to AcknowledgeAlarmAsync carries a DateTime timestamp.
        /// </summary>
        Task<bool> SetAlarmAsync(string serverAlias, uint ID, DateTime dtTimestamp, RemParameterValue[] parameters);
        Task<bool> SetAlarmAsync(string serverAlias, string strName, DateTime dtTimestamp, RemParameterValue[] parameters);
        Task<bool> ClearAlarmAsync(string serverAlias, uint ID, DateTime dtTimestamp);
        Task<bool> ClearAlarmAsync(string serverAlias, string strName, DateTime dtTimestamp);
        Task<bool> ClearAlarmsAsync(string serverAlias, DateTime dtTimestamp);
        Task<bool> ClearAlarmGroupAsync(string serverAlias, string strName, DateTime dtTimestamp);
        Task<bool> ClearAlarmClassAsync(string serverAlias, string strName, DateTime dtTimestamp);
        Task<bool> AcknowledgeAlarmsAsync(string serverAlias, DateTime dtTimestamp);
        Task<bool> AcknowledgeAlarmGroupAsync(string serverAlias, string strName, DateTime dtTimestamp);
        Task<bool> AcknowledgeAlarmClassAsync(string serverAlias, string strName, DateTime dtTimestamp);
        Task<bool> AcknowledgeAlarmAsync(string serverAlias, uint ID, DateTime dtTimestamp);
        Task<bool> AcknowledgeAlarmAsync(string serverAlias, string strName, DateTime dtTimestamp);
        /// <summary>
        /// Unlike its neighbours, this takes strServer and a RemClause filter and returns a plain
        /// Task with no result.
        /// </summary>
        Task ResetAcknowledgedAlarmsAsync(string strServer, RemClause[] filter);
        /// <summary>
        /// Returns a uint, the same type the ID overloads above take.
        /// </summary>
        Task<uint> CreateAlarmAsync(string serverAlias, RemCustomAlarm alarmDefinition);
        Task<string> GetAlarmFilepathAsync(string serverAlias);
        Task<bool> SetAlarmFilepathAsync(string serverAlias, string strNewPath);
        Task<string> GetCurrentAlarmFileAsync(string serverAlias);
        Task<RemStartNewStorageSuccess> SetNextAlarmFileAsync(string serverAlias, string strFile);
        /// <summary>
        /// progress and token are optional; omitting them passes null and
        /// default(CancellationToken), which can never be cancelled.
        /// </summary>
        Task<RemStoredAlarm[]> GetHistoricalAlarmsAsync(string serverAlias, RemClause[] filter, IProgress<RemGetHistoricalAlarmsAsyncProgress> progress = null, System.Threading.CancellationToken token = default(System.Threading.CancellationToken));
        Task<string[]> EnumAlarmFilesAsync(string serverAlias);
        Task<RemStorageInfo> GetAlarmFileInfoAsync(string serverAlias, string fileName);
        /// <summary>
        /// Alarm notes are addressed by serverAlias and fileName; AddAlarmNoteAsync returns an int,
        /// the same type that RemoveAlarmNoteAsync and ChangeAlarmNoteAsync take as noteId.
        /// </summary>
        Task<int> AddAlarmNoteAsync(string serverAlias, string fileName, int historicalAlarmId, DateTime dtTimestamp, string strNote);
        Task<bool> RemoveAlarmNoteAsync(string serverAlias, string fileName, int noteId);
        Task<bool> ChangeAlarmNoteAsync(string serverAlias, string fileName, int noteId, string strNote);
        Task<RemHistoricalNote[]> GetAlarmFileNotesAsync(string serverAlias, string fileName, RemClause[] dataFilter);
        /// <summary>
        /// Logging calls name the server strServer and refer to categories by full-name strings.
        /// </summary>
        Task<string[]> GetLogCategoryFullNamesAsync(string strServer);
        Task<string[]> GetLogEventNamesAsync(string strServer, string categoryFullName);
        Task<RemLoggingCategory[]> GetLogCategoriesAsync(string strServer, string[] categoryFullNames);
        Task<RemEventCollection> GetLogEventsAsync(string strServer, string categoryFullName, string[] eventNames);
        /// <summary>
        /// AddLogCategoryAsync, AddLogEventsAsync and SetLogActivationsAsync each require an
        /// explicit store flag, with no default.
        /// </summary>
        Task<bool> AddLogCategoryAsync(string strServer, RemLoggingCategoryDefinition logCategory, bool store);
        Task<bool> AddLogEventsAsync(string strServer, RemEventCollection logEvents, bool store);
        /// <summary>
        /// Returns a Task like its neighbours and must be awaited, even though its name lacks the
        /// Async suffix.
        /// </summary>
        Task<string[]> GetLoggingStorageHandlerNames(string strServer);
        Task<RemEventActivationCollection> GetLogEventActivationsAsync(string strServer, string categoryFullName, string[] eventFullNames);
        Task<RemCategoryActivation> GetLogCategoryActivationAsync(string strServer, string categoryFullName);
        Task<bool> SetLogActivationsAsync(string strServer, RemLogActivation[] activations, bool store);
        Task<RemLogSuccess[]> LogAsync(string strServer, RemLoggingEntry[] logEntries);
        /// <summary>
        /// As with GetHistoricalAlarmsAsync, progress and the cancellation token are optional.
        /// </summary>
        Task<RemHistoricalLoggingEntry[]> GetHistoricalLogDataAsync(string strServer, RemClause[] filter, IProgress<RemGetHistoricalLogDataProgress> progress = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Log notes are addressed by a RemStorage object, whereas alarm notes use a file name
        /// string.
        /// </summary>
        Task<RemHistoricalNote[]> GetLogNotesAsync(string strServer, RemStorage logFile, RemClause[] filter);
        Task<int> AddLogNoteAsync(string strServer, RemStorage logFile, int historicalLogID, DateTime timestamp, string noteText);
        Task<bool> ChangeLogNoteAsync(string strServer, RemStorage logFile, int noteID, string noteText);
        Task<bool> RemoveLogNoteAsync(string strServer, RemStorage logFile, int noteID);
        /// <summary>
        /// Log file calls add a storageName after the server.
        /// </summary>
        Task<string> GetLogFilePathAsync(string strServer, string storageName);
        Task<string> GetCurrentLogFileAsync(string strServer, string storageName);
        /// <summary>
        /// Returns IEnumerable&lt;string&gt;, whereas EnumAlarmFilesAsync returns string[].
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<string>> EnumLogfilesAsync(string strServer, string storageName);
        Task<RemStorageInfo> GetLogFileInfoAsync(string strServer, string storageName, string strFileName);
        Task<bool> SetLogFilePathAsync(string strServer, string storageName, string strNewPath);
        Task<RemStartNewStorageSuccess> SetNextLogFileAsync(string strServer, string storageName, string strFileName, string historicalFileName);
        /// <summary>
        /// LockRecipeAsync takes an int timeout and UnlockRecipeAsync a force flag;
        /// UnlockAllRecipesAsync needs only the server.
        /// </summary>
        Task<bool> LockRecipeAsync(string serverAlias, string strClass, int nTimeOut);
        Task<bool> UnlockRecipeAsync(string serverAlias, string strClass, bool bForceUnlock);
        Task<bool> UnlockAllRecipesAsync(string serverAlias);
        Task<RemRecipeLockInfo> GetRecipeLockStateAsync(string serverAlias, string strClass);
        /// <summary>
        /// Recipe actions return RemRecipeActionAsyncResult rather than bool.
        /// </summary>
        Task<RemRecipeActionAsyncResult> SetRecipeAsync(string serverAlias, string strClass);
        Task<RemRecipeActionAsyncResult> GetRecipeAsync(string serverAlias, string strClass);
        /// <summary>
        /// bNormalized appears on the file-based load, save and send calls and on
        /// GetRecipeValuesFromFileAsync.
        /// </summary>
        Task<RemRecipeActionAsyncResult> LoadRecipeAsync(string serverAlias, string strClass, string strFile, bool bNormalized);
        Task<RemRecipeActionAsyncResult> SetRecipeDefaultValuesAsync(string serverAlias, string strClass, RemRecipeDefaultValueSource defaultValueSource, bool recursive);
        Task<RemRecipeActionAsyncResult> SaveRecipeAsync(string serverAlias, string strClass, string strFile, string strDescription, bool bForceReplace, bool bNormalized);
        Task<RemRecipeActionAsyncResult> SendRecipeAsync(string serverAlias, string strClass, string strFile, bool bNormalized);
        Task<bool> IsExistingRecipeAsync(string serverAlias, string strClass, string strFile);
        Task<string> GetRecipePathAsync(string serverAlias, string strClass);
        Task<RemChangeDirectorySuccess> SetRecipePathAsync(string serverAlias, string strClass, string newPath);
        Task<RemDeleteStorageSuccess> DeleteRecipeAsync(string serverAlias, string strClass, string strFile);
        Task<string[]> GetRecipesAsync(string serverAlias, string strClass);
        /// <summary>
        /// Item names and values travel as two separate arrays, strItems and Values.
        /// </summary>
        Task<RemRecipeActionAsyncResult> SetRecipeValuesAsync(string serverAlias, string strClass, string[] strItems, object[] Values);
        Task<RemRecipeValue[]> GetRecipeValuesAsync(string serverAlias, string strClass, string[] strItems);
        Task<RemRecipeValue[]> GetRecipeValuesFromFileAsync(string serverAlias, string strClass, string strFile, string[] strItems, bool bNormalized);
        Task<RemRecipeClassDefinition> GetRecipeClassDefinitionAsync(string serverAlias, string strClass);
        Task<string[]> GetRecipeClassesAsync(string serverAlias);
        Task<RemRecipeFileInfo[]> GetRecipeFileInfosAsync(string serverAlias, string strClass, string[] strFiles);
        Task<RemRecipeClassInfo[]> GetRecipeClassInfosAsync(string serverAlias, string[] strClasses);
        /// <summary>
        /// AddRecipeNoteAsync returns an int, the same type that RemoveRecipeNoteAsync takes as
        /// noteId.
        /// </summary>
        Task<int> AddRecipeNoteAsync(string serverAlias, string strClass, DateTime dtTimestamp, string strNote);
        Task<bool> RemoveRecipeNoteAsync(string serverAlias, string strClass, int noteId);
        Task<bool> ClearRecipeNotesAsync(string serverAlias, string strClass);
        Task<RemRecipeNote[]> GetRecipeNotesAsync(string serverAlias, string strClass, string strFile, RemClause[] filter);
        Task<bool> ClearRecipeChangesAsync(string serverAlias, string strClass);
        Task<RemRecipeChange[]> GetRecipeChangesAsync(string serverAlias, string strClass, string strFile, RemClause[] filter);
        /// <summary>
        /// Archive calls name the archive by strArchive after the server alias.
        /// </summary>
        Task<bool> StartArchiveAsync(string serverAlias, string strArchive);
        Task<bool> StopArchiveAsync(string serverAlias, string strArchive);
        Task<bool> ResetArchiveAsync(string serverAlias, string strArchive);
        Task<string> GetArchivePathAsync(string serverAlias, string strArchive);
        Task<bool> SetArchivePathAsync(string serverAlias, string strArchive, string strNewPath);
        Task<string> GetArchiveBackUpPathAsync(string serverAlias, string strArchive);
        Task<bool> SetArchiveBackUpPathAsync(string serverAlias, string strArchive, string strNewPath);
        /// <summary>
        /// Takes several trend names at once, along with a bool for the online state.
        /// </summary>
        Task<bool> SetTrendStateAsync(string serverAlias, string strArchive, string[] strTrends, bool bOnline);
        Task<bool> SetArchiveScantimeAsync(string serverAlias, string strArchive, int nScantime, bool bSaveSettings);
        Task<string> GetCurrentArchiveFileAsync(string serverAlias, string strArchive);
        Task<bool> SetNextArchiveFileAsync(string serverAlias, string strArchive, string strFile);
        Task<string[]> EnumArchivesAsync(string serverAlias);
        Task<string[]> EnumTrendsAsync(string serverAlias, string strArchive);
        Task<string[]> EnumArchiveFilesAsync(string serverAlias, string strArchive);
        Task<RemArchiveFileXRange> GetArchiveFileXRangeAsync(string serverAlias, string strArchive, string strFile);
        Task<RemArchiveProps> GetArchiveInfoAsync(string serverAlias, string strArchive);
        Task<RemTrendProps> GetTrendInfoAsync(string serverAlias, string strArchive, string strTrend);
        Task<RemTrendDisplayProps> GetTrendDisplayParamsAsync(string serverAlias, string strArchive, string strTrend);
        Task<bool> SetTrendDisplayParamsAsync(string serverAlias, string strArchive, string strTrend, RemTrendDisplayProps properties, bool bSaveSettings);
        Task<bool> AddTrendAsync(string serverAlias, string strArchive, RemTrendDef properties, bool bSaveSettings);
        Task<bool> DeleteTrendAsync(string serverAlias, string strArchive, string strTrend);
        /// <summary>
        /// Entries are addressed by file, section and entry names; the read takes an object
        /// defaultValue and returns object, so callers cast the result.
        /// </summary>
        Task<object> ReadArchiveEntryAsync(string serverAlias, string strArchive, string strFile, string strSection, string strEntry, object defaultValue);
        Task<bool> WriteArchiveEntryAsync(string serverAlias, string strArchive, string strFile, string strSection, string strEntry, object value);
        Task<string[]> EnumArchiveSectionsAsync(string serverAlias, string strArchive, string strFile);
        Task<RemArchiveConfigEntry[]> GetArchiveConfigEntriesAsync(string serverAlias, string strArchive, string strFile, string strSection);
        Task<bool> DeleteArchiveSectionAsync(string serverAlias, string strArchive, string strFile, string strSection);
        Task<bool> DeleteArchiveEntryAsync(string serverAlias, string strArchive, string strFile, string strSection, string strEntry);
        /// <summary>
        /// xStamp is typed object, as are the x and y sample arrays below.
        /// </summary>
        Task<int> AddArchiveNoteAsync(string serverAlias, string strArchive, string strFile, object xStamp, string strNote);
        Task<RemArchiveNote[]> GetArchiveNotesAsync(string serverAlias, string strArchive, RemClause[] filter);
        Task<bool> RecordTrendSampleAsync(string serverAlias, string strArchive, string[] strTrends);
        /// <summary>
        /// Two overloads, one by archive and trend names and one by a single item string; both take
        /// separate x and y object arrays.
        /// </summary>
        Task<bool> StoreTrendSamplesAsync(string serverAlias, string strArchive, string strTrend, object[] xValues, object[] yValues);
        Task<bool> StoreTrendSamplesAsync(string serverAlias, string strItem, object[] xValues, object[] yValues);
        /// <summary>
        /// xFrom and xTo are typed object; the cancellation token is optional and defaults to one
        /// that cannot be cancelled.
        /// </summary>
        Task<RemGetHistoricalTrendDataResult> GetHistoricalTrendDataAsync(string serverAlias, string strArchive, string[] strTrends, string strFile, object xFrom, object xTo, int nMaxSamples, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// As a settable delegate property it can hold null, so any code that invokes it needs a
        /// null check.
        /// </summary>
        Action<CustomServerComponent[]> OnCreateCustomServerModulesAction { get; set; }
        /// <summary>
        /// Both calls take an IEnumerable of RemAlarmStateInfo; only SetActivatedAlarmsAsync has
        /// the createHistoricalEntries flag.
        /// </summary>
        Task<RemChangedAlarmsResult> ChangeActivatedAlarmsAsync(string serverAlias, System.Collections.Generic.IEnumerable<RemAlarmStateInfo> changeAlarm);
        Task<RemActivatedAlarmsResult> SetActivatedAlarmsAsync(string serverAlias, System.Collections.Generic.IEnumerable<RemAlarmStateInfo> newAlarm, bool createHistoricalEntries);
        Task<PDBServerInfo> GetServerInfoAsync(string serverAlias);
    }

    /// <summary>
    /// A plain settable shape for a unit class; Purpose uses PDBUnitPurposes, whose members are
    /// Switch and LCID.
    /// </summary>
    public interface IPDBUnitClass
    {
        string Name { get; set; }
        int ID { get; set; }
        string UnitName { get; set; }
        int DecPoint { get; set; }
        PDBUnitPurposes Purpose { get; set; }
        string Param { get; set; }
    }
}
