using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.NetCommands;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.System.Collections;
using RaldeRen.Runtime.System.Diagnostics;
using RaldeRen.Runtime.System.Helper;
using RaldeRen.Runtime.System.Language;
using RaldeRen.Runtime.System.NetCommands;
using RaldeRen.Runtime.System.Remote.Filter.Extensions;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.System.Alarm
{
    internal class AlarmManager : IAlarmManager, ISystemManager
    {
        private readonly IServerRuntimeClient serverRuntimeClient;
        /// <summary>
        /// Object for synchronizing alarms list access
        /// </summary>
        private readonly AsyncLock syncLock = new AsyncLock();
        /// <summary>
        /// Lock ensures that activated/changed alarms events are generated in the order they occur on the server
        /// </summary>
        private readonly AsyncLockWithQueue ensureAlarmEventOrder = new AsyncLockWithQueue();
        /// <summary>
        /// List of currently activated (not cleared) alarms
        /// </summary>
        private readonly AlarmItemCache activatedAlarms = new AlarmItemCache();
        /// <summary>
        /// Collection of alarm classes
        /// </summary>
        private Dictionary<string, AlarmClass> alarmClasses;
        /// <summary>
        /// Collection of alarm groups
        /// </summary>
        private readonly Dictionary<string, AlarmGroup> groupFinder = new Dictionary<string, AlarmGroup>();
        /// <summary>
        /// Indicates an alarm becomes active (begin of acknowledging process)
        /// </summary>
        private readonly WeakEvent<EventHandler<AlarmActivatedEventArgs>> alarmActivated = new WeakEvent<EventHandler<AlarmActivatedEventArgs>>();
        /// <summary>
        /// Indicates an activated alarms changes (e.g. state changes)
        /// </summary>
        private readonly WeakEvent<EventHandler<AlarmChangedEventArgs>> alarmChanged = new WeakEvent<EventHandler<AlarmChangedEventArgs>>();
        private AsyncLazy<KeyedCollectionEx<uint, RemAlarmDef>> alarmDefinitions;

        private RuntimeSystemTraceSource TraceSource => ServerRuntimeClient.TraceSource;

        /// <summary>
        /// Initializes an instance of AlarmManager
        /// </summary>
        /// <param name="serverRuntimeClient"></param>
        public AlarmManager(IServerRuntimeClient serverRuntimeClient)
        {
            this.serverRuntimeClient = serverRuntimeClient;
            Initialize();
        }

        private void Initialize()
        {
            // Clear list of activated alarms
            this.activatedAlarms.Clear();

            // get alarm definitions lazy
            this.alarmDefinitions = new AsyncLazy<KeyedCollectionEx<uint, RemAlarmDef>>(async () =>
            {
                var defsStream = await this.serverRuntimeClient.ExecuteServerAdapterFunction(
                    (adapter, clientInfo) => adapter.GetAlarmDefsAsync(clientInfo))
                    .ConfigureAwait(false);
                var defs = await defsStream.ReadToEndAsync().ConfigureAwait(false);
                await defsStream.CloseAsync().ConfigureAwait(false);
                // A null read leaves the cached definitions null; GetAlarmDefinitionAsync then
                // returns null for every ID.
                if (defs != null)
                {
                    var drugs = new KeyedCollectionEx<uint, RemAlarmDef>(def => def.ID);
                    foreach (var d in defs)
                        drugs.Add(d);
                    return drugs;
                }

                return null;
            });
        }

        /// <inheritdoc />
        public async Task StartAsync(CancellationToken cancellationToken)
        {
            // Definitions are loaded before classes and groups; a failure here propagates out of
            // StartAsync, unlike ReadClassesAsync, which logs and continues.
            await this.alarmDefinitions.ConfigureAwait(false);
            await this.ReadClassesAsync(cancellationToken).ConfigureAwait(false);
            await this.ReadGroupsAsync(cancellationToken).ConfigureAwait(false);
            // Server notifications are registered only after classes and groups exist, so new
            // AlarmItems can resolve their Class and Group.
            this.AttachAlarmEventHandlers();
            // Removing before adding keeps exactly one subscription when StartAsync runs again on
            // resume.
            this.serverRuntimeClient.LanguageManager.LcidChanging -= this.HandleLcidChangingAsync;
            this.serverRuntimeClient.LanguageManager.LcidChanging += this.HandleLcidChangingAsync;
        }

        /// <inheritdoc />
        public Task SuspendAsync() => Task.CompletedTask;

        /// <inheritdoc />
        public async Task ResumeAsync()
        {
            try
            {
                // Clears activated alarms and recreates the lazy definitions so they are reloaded
                // from the server. Groups already in groupFinder are not removed; ones with the
                // same full name are not replaced.
                this.Initialize();
                await this.StartAsync(CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Resume failures are only traced, so the manager can stay with empty or partial
                // data.
                this.TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeSystemTraceGroups.Alarm, $"Exception occured while resuming AlarmManager: {ex}");
            }
        }

        /// <summary>
        /// Reads alarm classes from server
        /// </summary>
        private async Task ReadClassesAsync(CancellationToken cancellationToken)
        {
            try
            {
                var classesStream = await this.serverRuntimeClient.ExecuteServerAdapterFunction(
                    (adapter, clientInfo) => adapter.GetAlarmClassesAsync(clientInfo))
                    .ConfigureAwait(false);
                var classes = await classesStream.ReadToEndAsync();
                await classesStream.CloseAsync().ConfigureAwait(false);

                // Returning here leaves alarmClasses as before, null on first start, so
                // GetClassAsync returns null.
                if (classes == null || !classes.Any())
                {
                    this.TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeSystemTraceGroups.Alarm, "no alarm classes read");
                    return;
                }

                // fetch localized text objects for classes
                await ((LanguageManager) this.serverRuntimeClient.LanguageManager).FetchLocalizedTextObjectsAsync(
                    classes.SelectMany(cls => IterateLocalizableTextIDs(cls))
                        .ToArray()).ConfigureAwait(false);

                // create localized alarm classes
                this.alarmClasses = new Dictionary<string, AlarmClass>();
                foreach (var cls in classes)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // Only the first class with a given name is kept.
                    if (!this.alarmClasses.ContainsKey(cls.Name))
                    {
                        var alarmClass = new AlarmClass(cls);
                        this.alarmClasses.Add(cls.Name, alarmClass);
                    }
                }

                // localize in parallel
                await Task.WhenAll(
                    this.alarmClasses.Values.Select(
                        ac => ac.LanguageChangedAsync(serverRuntimeClient.LanguageManager))).ConfigureAwait(false);

                IEnumerable<string> IterateLocalizableTextIDs(RemAlarmClass alarmClassDef)
                {
                    if (!string.IsNullOrEmpty(alarmClassDef.TextID)) yield return alarmClassDef.TextID;
                    if (!string.IsNullOrEmpty(alarmClassDef.ActiveTextID)) yield return alarmClassDef.ActiveTextID;
                    if (!string.IsNullOrEmpty(alarmClassDef.ActiveAckTextID)) yield return alarmClassDef.ActiveAckTextID;
                    if (!string.IsNullOrEmpty(alarmClassDef.InactiveTextID)) yield return alarmClassDef.InactiveTextID;
                    if (!string.IsNullOrEmpty(alarmClassDef.InactiveAckTextID)) yield return alarmClassDef.InactiveAckTextID;
                    if (!string.IsNullOrEmpty(alarmClassDef.ClearedTextID)) yield return alarmClassDef.ClearedTextID;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                this.TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeSystemTraceGroups.Alarm,
                    "failed to read alarm classes");
            }
        }

        /// <summary>
        /// Reads alarm groups from server
        /// </summary>
        private async Task ReadGroupsAsync(CancellationToken cancellationToken)
        {
            // get actual alarm groups from server
            var alarmGroupsStream = await this.serverRuntimeClient.ExecuteServerAdapterFunction(
                (adapter, clientInfo) => adapter.GetAlarmGroupsAsync(clientInfo))
                .ConfigureAwait(false);
            var alarmGroups = await alarmGroupsStream.ReadToEndAsync().ConfigureAwait(false);
            await alarmGroupsStream.CloseAsync().ConfigureAwait(false);
            // The flattened list covers all nesting levels so texts for every subgroup are fetched
            // in one request.
            var remGroups = RemAlarmGroupsHelper(alarmGroups);

            // fetch localized texts from server
            await ((LanguageManager) this.serverRuntimeClient.LanguageManager).FetchLocalizedTextObjectsAsync(
                remGroups.Select(grp => grp.TextID).ToArray()).ConfigureAwait(false);

            // build group finder dictionary and LocalizedAlarmGroup objects
            await this.BuildGroupFinderAsync(alarmGroups, null, "", null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Recursively builds the groupFinder dictionary
        /// </summary>
        private async Task BuildGroupFinderAsync(IEnumerable<RemAlarmGroup> remGroups, RemAlarmGroup parent,
            string parentFullName, AlarmGroup parentGroup, CancellationToken cancellationToken)
        {
            // Null groups or subgroups end recursion; a group without subgroups then keeps its
            // SubGroups unset.
            if (remGroups == null)
                return;

            // create alarm groups
            var newAlarmGroups = new List<AlarmGroup>();
            foreach (var grp in remGroups)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Full names are dot-joined paths from the root; a top-level group "Plant" with
                // child "Line1" is stored under "Plant.Line1". Only the first group with a given
                // full name is kept in groupFinder, but every duplicate still becomes a SubGroups
                // entry of its parent.
                var groupNameTree = parent != null ? (parentFullName + "." + grp.Name) : grp.Name;
                var textKey = ServerTools.BuildTextKey("", grp.TextID);
                var alarmGroup = await AlarmGroup.CreateAsync(
                        grp.Name, groupNameTree, textKey, grp.Icon,
                        this.serverRuntimeClient.LanguageManager)
                    .ConfigureAwait(false);
                newAlarmGroups.Add(alarmGroup);
                if (!this.groupFinder.ContainsKey(groupNameTree))
                    this.groupFinder.Add(groupNameTree, alarmGroup);

                // create subgroups
                await this.BuildGroupFinderAsync(grp.Groups, grp, groupNameTree, alarmGroup, cancellationToken)
                    .ConfigureAwait(false);
            }

            // connect group structure
            if (parentGroup != null)
                parentGroup.SubGroups = newAlarmGroups.AsReadOnly();
        }

        /// <summary>
        /// Raised when current language is changed
        /// </summary>
        private async void HandleLcidChangingAsync(object sender, global::RaldeRen.Runtime.System.Language.LanguageChangedEventArgs e)
        {
            // get event args deferral
            using (e.GetDeferral())
            {
                try
                {
                    // do not change any state before new strings are read from server
                    var localizationTasks = groupFinder.Values.Select(grp =>
                            grp.LanguageChangedAsync(this.serverRuntimeClient.LanguageManager));

                    if (alarmClasses != null)
                        localizationTasks = localizationTasks.Concat(alarmClasses.Values.Select(ac =>
                            ac.LanguageChangedAsync(this.serverRuntimeClient.LanguageManager)));

                    await Task.WhenAll(localizationTasks).ConfigureAwait(false);

                    // get async-aware lock object
                    using (await this.syncLock.LockAsync().ConfigureAwait(false))
                    {
                        // localize activated alarms
                        await Task.WhenAll(this.activatedAlarms.Select(a =>
                            a.LanguageChangedAsync(serverRuntimeClient))).ConfigureAwait(false);
                    }
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        #region IAlarmManager implementation

        /// <summary>
        /// Gets all active alarms currently managed by this instance
        /// </summary>
        public async Task<AlarmItem[]> GetActiveAlarmsAsync()
        {
            using (await this.syncLock.LockAsync().ConfigureAwait(false))
                return this.activatedAlarms.OfType<AlarmItem>().ToArray();
        }

        /// <summary>
        /// Gets the alarm definition that matches a given alarm instance ID
        /// </summary>
        /// <param name="alarmId">ID of alarm instance</param>
        public async Task<RemAlarmDef> GetAlarmDefinitionAsync(uint alarmId)
        {
            var defs = await this.alarmDefinitions;
            // A null definition set or an unknown ID both give null.
            if (defs?.Contains(alarmId) == true)
                return defs[alarmId];
            return null;
        }

        /// <summary>
        /// Gets the first visible parameter (Param1) of the alarm sring for a given alarm instance ID
        /// </summary>
        /// <param name="alarmId">The ID of an alarm instance</param>
        /// <returns>The alarm paramater1 or null, if there isn't a definiton for the given ID</returns>
        public async Task<string> GetLocalizedParam1Async(uint alarmId)
        {
            var alarmDef = await this.GetAlarmDefinitionAsync(alarmId).ConfigureAwait(false);
            if (alarmDef?.AttachedParameters == null)
                return null;

            var localizationValuesService = new LocalizationValuesService();
            localizationValuesService.Initialize(this.serverRuntimeClient.LanguageManager, this.serverRuntimeClient.VariableManager);
            var parameterValueCollection = new RemParameterValueCollection(localizationValuesService);
            await parameterValueCollection.InitializeAsync(alarmDef.AttachedParameters).ConfigureAwait(false);
            return parameterValueCollection.GetParam1Value();
        }

        /// <summary>
        /// Gets the historical alarms filtered by a RemClause[] filter
        /// </summary>
        /// <param name="filter">The filter (or null)</param>
        /// <returns></returns>
        public async Task<HistoricalAlarmItem[]> GetHistoricalAlarmsAsync(RemClause[] filter)
        {
            using (DebugTrace.GetDurationTracker("Runtime System", RuntimeSystemTraceGroups.Performance, "AlarmManager.GetHistoricalAlarmsAsync"))
            {
                // A null filter is sent as an empty clause array.
                filter = filter ?? new RemClause[0];
                var remHistoricalAlarms =
                    await (await this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                                adapter.GetHistoricalAlarmsAsync(clientInfo, filter))
                            .ConfigureAwait(false))
                        .ToArrayAsync(1000)
                        .ConfigureAwait(false);

                return await Task.WhenAll(remHistoricalAlarms.Select(a => CreateHistoricalAlarmItemAsync(a)))
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Gets the historical alarms filtered by a RemClause[] as an async stream
        /// </summary>
        /// <param name="filter">The filter (or null)</param>
        /// <returns></returns>
        public async Task<IReadOnlyStream<HistoricalAlarmItem>> GetHistoricalAlarmsStreamAsync(RemClause[] filter)
        {
            // The whole history is read before the stream is wrapped around it, so it is not
            // incremental.
            return new HistoricalAlarmItemStream(await this.GetHistoricalAlarmsAsync(filter).ConfigureAwait(false));
        }

        /// <summary>
        /// Creates a HistoricalAlarmItem from a RemStoredAlarm
        /// </summary>
        /// <param name="remStoredAlarm"></param>
        /// <returns></returns>
        private async Task<HistoricalAlarmItem> CreateHistoricalAlarmItemAsync(RemStoredAlarm remStoredAlarm)
        {
            // Stored alarms named "$" plus a number are looked up by instance ID; "$17" tries
            // definition 17. Names like "$abc" fail the parse and pass through unchanged.
            if (remStoredAlarm.Name.StartsWith("$") && uint.TryParse(remStoredAlarm.Name.Substring(1), out var alarmId))
            {
                var alarmDef = await this.GetAlarmDefinitionAsync(alarmId).ConfigureAwait(false);
                if (alarmDef == null)
                {
                    // set text without leading "$" to support reading of old var hist file with instance id without existing var hist file
                    remStoredAlarm.Name = alarmId.ToString();
                }
                else
                {
                    // set name to alarm def name and new text ID
                    remStoredAlarm.Name = alarmDef.Name;
                    // An existing localizable text is kept; the definition's text ID only fills an
                    // empty one.
                    if (string.IsNullOrEmpty(remStoredAlarm.LocalizableText))
                        remStoredAlarm.LocalizableText = alarmDef.TextID;
                }
            }

            var historicalItem = await HistoricalAlarmItem.CreateAsync(remStoredAlarm, this.serverRuntimeClient)
                .ConfigureAwait(false);
            historicalItem.Group = await this.GetGroupAsync(remStoredAlarm.GroupFullName).ConfigureAwait(false);
            historicalItem.Class = await this.GetClassAsync(remStoredAlarm.ClassName).ConfigureAwait(false);
            return historicalItem;
        }

        /// <summary>
        /// Creates an AlarmItem from a possibly RemoteService.RemNewAlarm or RemoteService.RemCustomAlarm instance
        /// </summary>
        /// <param name="remAlarm"></param>
        /// <returns></returns>
        private async Task<AlarmItem> CreateAlarmItemAsync(RemNewAlarm remAlarm)
        {
            var alarmItem = await AlarmItem.CreateAsync(remAlarm, this.serverRuntimeClient).ConfigureAwait(false);
            alarmItem.Class = await this.GetClassAsync(remAlarm.Class).ConfigureAwait(false);
            alarmItem.Group = await this.GetGroupAsync(remAlarm.GroupFullName).ConfigureAwait(false);
            return alarmItem;
        }

        /// <summary>
        /// Creates an AlarmItem from a possibly RemoteService.RemNewAlarm or RemoteService.RemCustomAlarm instance
        /// </summary>
        /// <param name="remCustomAlarm"></param>
        /// <returns></returns>
        private async Task<AlarmItem> CreateAlarmItemAsync(RemCustomAlarm remCustomAlarm)
        {
            // Active custom alarms use their own factory overload; class and group come from the
            // attached definition.
            var alarmItem = await (remCustomAlarm is RemActiveCustomAlarm remActiveCustomAlarm
                    ? AlarmItem.CreateAsync(remActiveCustomAlarm, this.serverRuntimeClient)
                    : AlarmItem.CreateAsync(remCustomAlarm, this.serverRuntimeClient))
                .ConfigureAwait(false);
            alarmItem.Class = await this.GetClassAsync(remCustomAlarm.AlarmDefinition.Class).ConfigureAwait(false);
            alarmItem.Group = await this.GetGroupAsync(remCustomAlarm.AlarmDefinition.GroupFullName)
                .ConfigureAwait(false);
            return alarmItem;
        }

        /// <summary>
        /// Acknowledges an alarm
        /// </summary>
        /// <param name="alarmName">Name of alarm</param>
        public Task<bool> AcknowledgeAlarmAsync(string alarmName) =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.AcknowledgeAlarmAsync(clientInfo, alarmName, null, DateTime.Now));

        /// <summary>
        /// Acknowledges an alarm
        /// </summary>
        /// <param name="alarmId">ID of alarm</param>
        public Task<bool> AcknowledgeAlarmAsync(uint alarmId) =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.AcknowledgeAlarmByIdAsync(clientInfo, alarmId, null, DateTime.Now));

        /// <summary>
        /// Acknowledges all alarms
        /// </summary>
        public Task<bool> AcknowledgeAlarmsAsync() =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.AcknowledgeAlarmsAsync(clientInfo, DateTime.Now, null));

        /// <summary>
        /// Acknowledges all alarms of a given alarm group
        /// </summary>
        /// <param name="groupName">Name of alarm group</param>
        public Task<bool> AcknowledgeAlarmGroupAsync(string groupName) =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.AcknowledgeAlarmsAsync(clientInfo, DateTime.Now,
                    ClauseBuilder<HistoricalAlarmColumns>.Create().And(HistoricalAlarmColumns.GroupFullName).Equals(groupName)
                        .ToRemClauses()));

        /// <summary>
        /// Acknowledges all alarms of a given alarm class
        /// </summary>
        /// <param name="className">Name of alarm class</param>
        public Task<bool> AcknowledgeAlarmClassAsync(string className) =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.AcknowledgeAlarmsAsync(clientInfo, DateTime.Now,
                    ClauseBuilder<HistoricalAlarmColumns>.Create().And(HistoricalAlarmColumns.ClassName).Equals(className)
                        .ToRemClauses()));


        /// <summary>
        /// Clears an alarm if the alarm condition is no longer true. An inactive and not acknowledged alarm is deleted completely
        /// </summary>
        /// <param name="alarmName">Name of alarm</param>
        public Task<bool> ClearAlarmAsync(string alarmName) =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.ClearAlarmAsync(clientInfo, alarmName, DateTime.Now));

        /// <summary>
        /// Clears an alarm if the alarm condition is no longer true. An inactive and not acknowledged alarm is deleted completely
        /// </summary>
        /// <param name="alarmId">ID of alarm</param>
        public Task<bool> ClearAlarmAsync(uint alarmId) =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.ClearAlarmByIdAsync(clientInfo, alarmId, DateTime.Now));

        /// <summary>
        /// Clears all alarms if the alarm conditions are no longer true. An inactive and not acknowledged alarm is deleted completely
        /// </summary>
        public Task<bool> ClearAlarmsAsync() =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.ClearAlarmsAsync(clientInfo, DateTime.Now, null));

        /// <summary>
        /// Clears all alarms of a given alarm group if the alarm conditions are no longer true. An inactive and not acknowledged alarm is deleted completely
        /// </summary>
        /// <param name="fullGroupName">Name of alarm group</param>
        public Task<bool> ClearAlarmGroupAsync(string fullGroupName) =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.ClearAlarmsAsync(clientInfo, DateTime.Now,
                    ClauseBuilder<HistoricalAlarmColumns>.Create().And(HistoricalAlarmColumns.GroupFullName)
                        .Equals(fullGroupName).ToRemClauses()));

        /// <summary>
        /// Clears all alarms of a given alarm class if the alarm conditions are no longer true. An inactive and not acknowledged alarm is deleted completely
        /// </summary>
        /// <param name="className">Name of alarm class</param>
        public Task<bool> ClearAlarmClassAsync(string className) =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.ClearAlarmsAsync(clientInfo, DateTime.Now,
                    ClauseBuilder<HistoricalAlarmColumns>.Create().And(HistoricalAlarmColumns.ClassName).Equals(className).ToRemClauses()));

        /// <summary>
        /// Sets an external generated alarm
        /// </summary>
        /// <param name="alarmName">Name of alarm</param>
        public Task<bool> SetAlarmAsync(string alarmName) =>
            this.serverRuntimeClient.ExecuteServerAdapterFunction((adapter, clientInfo) =>
                adapter.SetAlarmAsync(clientInfo, alarmName, DateTime.Now, new RemParameterValue[0]));

        /// <summary>
        /// Attaches the event handler to the server
        /// </summary>
        private void AttachAlarmEventHandlers()
        {
            this.serverRuntimeClient.ExecuteServerAdapterAction((adapter, clientInfo) =>
                adapter.RegisterAlarmsChangeHandler(clientInfo, this.HandleAlarmStateChangedAsync));
        }

        /// <summary>
        /// Handles state change events of activated alarms (incl. custom alarms)
        /// </summary>
        /// <param name="alarmStateInfos"></param>
        private async void HandleAlarmStateChangedAsync(RemAlarmStateInfo[] alarmStateInfos)
        {
            // ensure that events will be raised in the same order the server generated them
            using (await this.ensureAlarmEventOrder.LockAsync().ConfigureAwait(false))
            {
                var remNewAlarms = new List<RemNewAlarm>(alarmStateInfos.Length);
                var customAlarms = new List<RemCustomAlarm>(alarmStateInfos.Length);
                var changedAlarms = new List<RemAlarmStateInfo>(alarmStateInfos.Length);
                foreach (var info in alarmStateInfos)
                {
                    // RemCustomAlarm must be tested before RemNewAlarm. Anything that is neither
                    // counts as a plain state change.
                    if (info is RemCustomAlarm customAlarm)
                        customAlarms.Add(customAlarm);
                    else if (info is RemNewAlarm newAlarm)
                        remNewAlarms.Add(newAlarm);
                    else
                        changedAlarms.Add(info);
                }

                if (remNewAlarms.Count > 0 || customAlarms.Count > 0)
                    await this.HandleAlarmActivatedAsync(remNewAlarms.ToArray(), customAlarms.ToArray()).ConfigureAwait(false);

                if (changedAlarms.Count > 0)
                    await this.HandleAlarmChangedAsync(changedAlarms.ToArray()).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Handles alarm activated event
        /// </summary>
        /// <param name="remNewAlarms"></param>
        /// <param name="customAlarms"></param>
        /// <returns></returns>
        private async Task HandleAlarmActivatedAsync(RemNewAlarm[] remNewAlarms, RemCustomAlarm[] customAlarms)
        {
            this.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Alarm, $"Alarms activated (Ids: {string.Join(", ", remNewAlarms.Select(x => x.ID).Concat(customAlarms.Select(x => x.ID)))})");
            try
            {
                // The caller only passes non-empty batches, so this guard matters for direct
                // callers.
                if (remNewAlarms.IsNullOrEmpty() && customAlarms.IsNullOrEmpty())
                    return;

                var newAlarms = new List<AlarmItem>(remNewAlarms.Length + customAlarms.Length);
                using (await this.syncLock.LockAsync().ConfigureAwait(false))
                {
                    // create new AlarmItems
                    foreach (var remNewAlarm in remNewAlarms)
                    {
                        // update the state of an existing alarm
                        // this should never happen with newly activated alarms
                        // anyway, we don't need this check. the Add/ReplaceAll method of AlarmItemCache does this for us
                        if (this.activatedAlarms.Contains(remNewAlarm.ID))
                        {
                            DebugTrace.WriteLine(DebugTraceLevel.Verbose, "Runtime System", "Alarm wird erneuert - Text: {0}", remNewAlarm.ID);
                            this.activatedAlarms.Remove(remNewAlarm.ID);
                        }

                        // create new AlarmItem
                        var newAlarm = await this.CreateAlarmItemAsync(remNewAlarm).ConfigureAwait(false);
                        newAlarms.Add(newAlarm);

                        // add to activated alarms
                        this.activatedAlarms.AddOrReplace(newAlarm);
                    }

                    // create new AlarmItems
                    foreach (var remCustomAlarm in customAlarms)
                    {
                        // update the state of an existing alarm
                        // this should never happen with newly activated alarms
                        // anyway, we don't need this check. the Add/ReplaceAll method of AlarmItemCache does this for us
                        if (this.activatedAlarms.Contains(remCustomAlarm.ID))
                        {
                            DebugTrace.WriteLine(DebugTraceLevel.Verbose, "Runtime System", "Alarm wird erneuert - Text: {0}", remCustomAlarm.ID);
                            this.activatedAlarms.Remove(remCustomAlarm.ID);
                        }

                        // create new AlarmItem
                        var newAlarm = await this.CreateAlarmItemAsync(remCustomAlarm).ConfigureAwait(false);
                        newAlarms.Add(newAlarm);

                        // add to activated alarms
                        this.activatedAlarms.AddOrReplace(newAlarm);
                    }
                }

                // Raised after syncLock is released so handlers can read the activated list.
                // Ticket is always 0 here.
                if (newAlarms.Count > 0)
                {
                    var eventArgs = new AlarmActivatedEventArgs {Ticket = 0, Alarms = newAlarms.ToArray()};
                    this.alarmActivated.Raise(this, eventArgs);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Handles alarm changed event
        /// </summary>
        /// <param name="remAlarmState"></param>
        private async Task HandleAlarmChangedAsync(RemAlarmStateInfo[] remAlarmState)
        {
            this.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeSystemTraceGroups.Alarm, "alarm(s) changed (Ids: {0})", remAlarmState == null ? "null" : string.Join(", ", remAlarmState.Select(x => x.ID)));
            try
            {
                if (remAlarmState.IsNullOrEmpty())
                    return;

                var alarmChanges = new List<AlarmChange>();
                using (await this.syncLock.LockAsync().ConfigureAwait(false))
                {
                    foreach (var remState in remAlarmState)
                    {
                        if (this.activatedAlarms.Contains(remState.ID))
                        {
                            // update alarm item
                            var alarmItem = this.activatedAlarms.Update(remState.ID, remState);
                            alarmChanges.Add(new AlarmChange(remState, alarmItem));

                            // remove if state InactiveNotAcknowledged
                            if (remState.State == RemAlarmStates.Inactive)
                                this.activatedAlarms.Remove(remState.ID);
                        }
                    }
                }

                // raise alarm changed event
                this.alarmChanged.Raise(this, new AlarmChangedEventArgs(alarmChanges.ToArray()));
            }
            catch (Exception)
            {
                return;
            }
        }

        public async Task<IReadOnlyCollection<RemAlarmDef>> GetAlarmDefinitionsAsync()
            => new ReadOnlyCollection<RemAlarmDef>(await this.alarmDefinitions);

        public IEnumerable<string> ClassNames => alarmClasses?.Select(c => c.Value.Name) ?? Enumerable.Empty<string>();
        public Task<IEnumerable<AlarmClass>> GetClassesAsync()
            => Task.FromResult<IEnumerable<AlarmClass>>(alarmClasses?.Values);

        public IEnumerable<string> GroupFullNames => groupFinder.Keys;
        public Task<AlarmGroup[]> GetGroupsAsync()
            => Task.FromResult(groupFinder.Values.ToList().ToArray());

        public Task<AlarmClass> GetClassAsync(string className)
        {
            // A null class name throws whenever classes are loaded.
            return this.alarmClasses != null && this.alarmClasses.ContainsKey(className)
                ? Task.FromResult(this.alarmClasses[className])
                : Task.FromResult((AlarmClass)null);
        }

        public Task<AlarmGroup> GetGroupAsync(string groupFullName)
        {
            // Throws for a null name, since Dictionary keys cannot be null.
            return this.groupFinder.ContainsKey(groupFullName)
                ? Task.FromResult(this.groupFinder[groupFullName])
                : Task.FromResult((AlarmGroup) null);
        }

        /// <summary>
        /// Gets the current alarms
        /// </summary>
        /// <param name="filter">Apply en alarm filter</param>
        /// <param name="sortMode">Specify an alarm sort mode</param>
        public Task<CurrentAlarms> GetCurrentAlarmsAsync(AlarmFilter filter = null, AlarmSortMode sortMode = AlarmSortMode.NewestFaultOnTop)
        {
            return Task.FromResult(new CurrentAlarms(sortMode, filter, this.serverRuntimeClient));
        }

        /// <summary>
        /// Raised when an alarm becomes active (begin of acknowledging process)
        /// </summary>
        public event EventHandler<AlarmActivatedEventArgs> AlarmActivated
        {
            add => this.alarmActivated.Add(value);
            remove => this.alarmActivated.Remove(value);
        }

        /// <summary>
        /// Raised when an activated alarms changes (e.g. state changes)
        /// </summary>
        public event EventHandler<AlarmChangedEventArgs> AlarmChanged
        {
            add => this.alarmChanged.Add(value);
            remove => this.alarmChanged.Remove(value);
        }

        /// <summary>
        /// Creates a flat alarm group structure
        /// </summary>
        private static IEnumerable<RemAlarmGroup> RemAlarmGroupsHelper(RemAlarmGroup[] groups)
            => groups?.SelectMany(grp => new[] {grp}.Concat(RemAlarmGroupsHelper(grp.Groups))) ??
                Enumerable.Empty<RemAlarmGroup>();

        #endregion


    }
}
