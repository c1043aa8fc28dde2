/*
 * Persists alarm state changes into a SQL file database and reads them back with their definitions
 * and parameters. SaveEntriesAsync runs one transaction per batch and calls SaveAlarmAsync for
 * each entry. SaveAlarmAsync resolves class, group, instance type and definition entries through
 * in-memory caches, inserts only those that still lack an Id, then inserts the state row and its
 * parameter values. Ids assigned during a transaction are recorded in uncommittedIdResets, and the
 * next batch undoes them before it starts. GetStoredEntriesAsync runs a filtered select, keeps
 * shared definitions once by Id, and fetches parameters in a second query. SystemLcid round-trips
 * through the file metadata.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using RaldeRen.Runtime.SqlFileStorage.Extensions;
using RaldeRen.Runtime.SqlFileStorage.SqlCommands;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.Shared;
using RaldeRen.RemoteService;


namespace RaldeRen.Runtime.SqlFileStorage
{
    public class StoredAlarmEntriesFile : RawSqlFileStorageWithNotesBase, IHistoricalFileStorage<AlarmEntryToStore>
    {
        /// <summary>
        /// Class definition entries keyed by ClassDefinitionEntry.Key and kept for the object's
        /// lifetime. Once SaveAlarmAsync has set an entry's Id, later saves return the same entry
        /// and skip its insert.
        /// </summary>
        private readonly Dictionary<ClassDefinitionEntry.Key, ClassDefinitionEntry> classDefinitionCache = new Dictionary<ClassDefinitionEntry.Key, ClassDefinitionEntry>();

        /// <summary>
        /// Group definition entries cached the same way as class definitions. A definition's key
        /// includes its group entry, so a group must be resolved before its definition.
        /// </summary>
        private readonly Dictionary<GroupDefinitionEntry.Key, GroupDefinitionEntry> groupDefinitionCache = new Dictionary<GroupDefinitionEntry.Key, GroupDefinitionEntry>();

        /// <summary>
        /// Alarm definition entries that hold their Id and ParameterDefinitions across saves.
        /// Whether a definition's parameter definitions are inserted depends on whether the cached
        /// entry already has an Id.
        /// </summary>
        private readonly Dictionary<DefinitionEntry.Key, DefinitionEntry> definitionCache = new Dictionary<DefinitionEntry.Key, DefinitionEntry>();

        /// <summary>
        /// Keyed by the entry itself, so equality of AlarmInstanceTypeEntry decides reuse. The
        /// first entry added becomes the one returned for every equal candidate afterwards.
        /// </summary>
        private readonly Dictionary<AlarmInstanceTypeEntry, AlarmInstanceTypeEntry> instanceTypeCache = new Dictionary<AlarmInstanceTypeEntry, AlarmInstanceTypeEntry>();

        /// <summary>
        /// Parameter definition Ids are kept here rather than on a cached entry, because parameter
        /// definition entries are produced from each alarm's parameter values on every save.
        /// WithIdFromCache and the insert loop in SaveAlarmAsync copy the Ids back onto them.
        /// </summary>
        private readonly ConcurrentDictionary<ParameterDefinitionEntry, int> parameterDefinitionIdCache = new ConcurrentDictionary<ParameterDefinitionEntry, int>();

        /// <summary>
        /// Undoes the cached Ids assigned in a batch that has not been committed yet.
        /// </summary>
        private readonly List<Action> uncommittedIdResets = new List<Action>();

        /// <summary>
        /// The base runs first so its own properties are filled before SystemLcid. 1031 is the
        /// fallback passed in for when the metadata has no SystemLcid.
        /// </summary>
        protected override void OnUpdatePropertiesFromMetaData(DbMetadataCollection metaData)
        {
            base.OnUpdatePropertiesFromMetaData(metaData);

            SystemLcid = metaData.GetValueOrDefault("SystemLcid", 1031);
        }

        /// <summary>
        /// Writing SystemLcid here lets OnUpdatePropertiesFromMetaData restore it when the file is
        /// opened again.
        /// </summary>
        protected override void OnAddMetadata(DbMetadataCollection metaData)
        {
            base.OnAddMetadata(metaData);

            metaData.AddOrChange("SystemLcid", SystemLcid);
        }

        /// <summary>
        /// When DataBaseClientFactory.Instance is null, a completed task is returned and nothing is
        /// created.
        /// </summary>
        protected override Task OnCreateDatabaseAsync(DbConnection connection, CancellationToken ct)
        {
            return DataBaseClientFactory.Instance?.CreateDatabaseAsync(connection, DatabaseFiles.AlarmFile, ct) ?? Task.CompletedTask;
        }

        /// <summary>
        /// Sets HistoricalId on each entry to the Id of its new state row. The result is true after
        /// a commit, and also for an empty batch, which touches no database.
        /// </summary>
        public Task<bool> SaveEntriesAsync(AlarmEntryToStore[] entries)
        {
            if (entries.Length == 0)
            {
                return Task.FromResult(true);
            }

            RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.TraceVerbose(AlarmSystemTraceGroups.SaveAlarms, $"Save {entries.Length} alarm entries to database.");

            // All entries share one transaction. If an insert throws or cancellation is requested
            // before Commit, the transaction is disposed uncommitted and the Ids recorded during
            // it stay in uncommittedIdResets.
            return ManageDatabaseAccessAsync(true, async (connection, cancellation) =>
            {
                using (DebugTrace.GetDurationTracker(RuntimeTraceGroupNames.FileManager, StorageManagerTraceGroups.ExecutingSqlCommand, $"Transaction {Guid.NewGuid()}"))
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        // Ids cached by an earlier batch that was never committed do not exist.
                        foreach (var reset in uncommittedIdResets)
                        {
                            reset();
                        }

                        // After clearing, the list holds only resets for Ids assigned inside this
                        // transaction.
                        uncommittedIdResets.Clear();

                        foreach (var ets in entries)
                        {
                            // Cancelling between entries throws before Commit, so none of the
                            // batch is stored.
                            cancellation.ThrowIfCancellationRequested();

                            // The result is the new state row Id, or -1 when AlarmToStore is null.
                            // The note below is linked through this value.
                            var historicalId = await SaveAlarmAsync(ets.AlarmToStore, connection, cancellation).ConfigureAwait(false);
                            ets.HistoricalId = historicalId;

                            // A note is saved only for non-empty text, in the same transaction so
                            // the note and its state commit together.
                            if (!string.IsNullOrEmpty(ets.NoteText))
                            {
                                var storedNote = new StorableNote
                                {
                                    HistoricalId = ets.HistoricalId,
                                    MachineName = ets.AlarmToStore.Machine,
                                    Text = ets.NoteText,
                                    Timestamp = ets.AlarmToStore.GetTimestamp(),
                                    UserName = ets.AlarmToStore.User,
                                };

                                await InternalAddNoteAsync(storedNote, connection, cancellation).ConfigureAwait(false);
                            }
                        }

                        transaction.Commit();
                        // After the commit the recorded Ids refer to real rows. Without this
                        // clear, the next batch would reset valid cached Ids and insert duplicate
                        // definition rows.
                        uncommittedIdResets.Clear();

                        return true;
                    }
                }
            });
        }

        /// <summary>
        /// Inserts run in dependency order so each row can reference Ids assigned before it. The
        /// order is texts and object values, then group, class, instance type, definition,
        /// parameter definitions, state and parameter values. Returns the state row Id, or -1 for a
        /// null alarm.
        /// </summary>
        private async Task<int> SaveAlarmAsync(StorableAlarmState alarm, DbConnection connection, CancellationToken cancellation)
        {
            if (alarm == null)
            {
                return -1;
            }

            // Collects the text rows for this state. It is filled through AddOnce below and by
            // ToDbParameterValues, and each collected entry is inserted once and receives its Id.
            var textEntries = new List<TextTableEntry>();
            int priority = -1;
            int type = -1;
            StorableAlarmGroupDefinition groupDefinition = null;
            StorableClassDefinition classDefinition = null;
            string alarmTypeName = null;
            StorableAlarmInstanceType alarmInstanceType = null;

            // For bit alarms the instance type is assembled from definition fields and the class
            // comes from the definition. For complex alarms the alarm supplies the instance type,
            // whose priority and class are used instead.
            if (alarm is StorableBitAlarmState bitAlarm)
            {
                priority = bitAlarm.AlarmDefinition.Priority;
                type = Convert.ToInt32(bitAlarm.AlarmDefinition.AlarmInstanceType);
                groupDefinition = bitAlarm.AlarmDefinition.GroupDefinition;
                classDefinition = bitAlarm.AlarmDefinition.ClassDefinition;
                alarmInstanceType = new StorableAlarmInstanceType()
                {
                    Name = bitAlarm.AlarmDefinition.Name,
                    BitNumber = bitAlarm.AlarmDefinition.BitNumber,
                    LowActive = bitAlarm.AlarmDefinition.LowActive,
                    Priority = bitAlarm.AlarmDefinition.Priority,
                };
            }
            else if (alarm is StorableComplexAlarmState complexAlarm)
            {
                priority = complexAlarm.InstanceType.Priority;
                type = Convert.ToInt32(complexAlarm.AlarmDefinition.AlarmInstanceType);
                alarmTypeName = complexAlarm.AlarmDefinition.AlarmTypeName;
                alarmInstanceType = complexAlarm.InstanceType;
                groupDefinition = complexAlarm.AlarmDefinition.GroupDefinition;
                classDefinition = complexAlarm.InstanceType.ClassDefinition;
            }

            // The class entry is resolved first because the instance type entry is built holding
            // it.
            var classDefinitionEntry = CreateOrGetClassDefinition(classDefinition);

            var groupDefinitionEntry = CreateOrGetGroupDefinition(groupDefinition);
            var alarmTypeInstance = CreateOrGetAlarmTypeInstance(alarmInstanceType, alarmTypeName, classDefinitionEntry);

            // Cached group entries keep their identity across saves, so the same group yields the
            // same definition key each time.
            var definition = CreateOrGetDefinition(alarm, classDefinitionEntry, groupDefinitionEntry, priority, type);
            var timestamp = alarm.GetTimestamp();

            // The timestamp is stored as UTC ticks plus a separate offset from
            // DbTimestamp.GetUtcOffset10. Deactivation and acknowledge times become DbTimestamp
            // only when GetValueOrNull yields a DateTimeOffset; otherwise they stay null.
            var state = new StateEntry
            {
                Definition = definition,
                ActivationCount = alarm.ActivationCounter,
                Timestamp = timestamp.UtcDateTime.Ticks,
                UTCOffset = DbTimestamp.GetUtcOffset10(timestamp),
                ActivationTime = alarm.ActivationTime,
                DeactivationTime = alarm.DeactivationTime.GetValueOrNull(dt => dt) is DateTimeOffset deactivationTime ? (DbTimestamp)deactivationTime : null,
                AcknowledgeTime = alarm.AcknowledgeTime.GetValueOrNull(dt => dt) is DateTimeOffset acknowledgeTime ? (DbTimestamp)acknowledgeTime : null,
                MachineName = alarm.Machine,
                UserName = alarm.User,
                State = (int)alarm.State,
                TypeInstance = alarmTypeInstance,

                LocalizedClassName = textEntries.AddOnce(alarm.AlarmTexts?.LocalizedClassName),
                LocalizedGroupName = textEntries.AddOnce(alarm.AlarmTexts?.LocalizedParentName),
                LocalizedName = textEntries.AddOnce(alarm.AlarmTexts?.LocalizedName),
                LocalizedText = textEntries.AddOnce(alarm.AlarmTexts?.LocalizedText),
                LocalizedStateText = textEntries.AddOnce(alarm.AlarmTexts?.LocalizedStateText),
                Lcid = alarm.AlarmTexts?.Lcid,
            };

            // Filled by ToDbParameterDefinitions and ToDbParameterValues, and inserted before the
            // state row so values can reference the object rows.
            var objectValueEntries = new List<ObjectValueEntry>();

            if (alarm.ParameterValues != null)
            {
                // Definitions come from every non-null parameter, storable or not, and Distinct
                // merges equal entries. Values come only from storable parameters and are matched
                // against the definitions computed here.
                definition.ParameterDefinitions = alarm
                    .ParameterValues
                    .Where(itm => itm != null)
                    .SelectMany(item => item.ToDbParameterDefinitions(objectValueEntries))
                    .Distinct()
                    .Select(WithIdFromCache)
                    .ToArray();

                state.ParameterValues = alarm
                    .ParameterValues
                    .Where(itm => itm != null && itm.Storable)
                    .SelectMany(item => item.ToDbParameterValues(objectValueEntries, textEntries, definition.ParameterDefinitions))
                    .ToArray();
            }

            using (RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.GetTracker(AlarmSystemTraceGroups.SaveAlarms, "SaveAlarmDBTransaction"))
            {
                foreach (var textEntry in textEntries)
                {
                    // Each scalar insert returns the new row Id. It is written back onto the entry
                    // so later rows that reference the text carry it.
                    var id = await connection.ExecuteCommandScalarAsync<int>(con => con.GetInsertTextCommand(textEntry), cancellation).ConfigureAwait(false);
                    textEntry.Id = id;
                }

                foreach (var objValue in objectValueEntries)
                {
                    var id = await connection.ExecuteCommandScalarAsync<int>(con => con.GetInsertObjectCommand(objValue), cancellation).ConfigureAwait(false);
                    objValue.Id = id;
                }

                // Inserted only when the cached group has no Id yet. The reset is recorded because
                // this transaction may still fail before Commit.
                if (!definition.GroupDefinition.Id.HasValue)
                {
                    var id = await connection.ExecuteCommandScalarAsync<int>(con => con.GetInsertGroupDefinitionCommand(definition.GroupDefinition), cancellation).ConfigureAwait(false);
                    definition.GroupDefinition.Id = id;
                    uncommittedIdResets.Add(() => definition.GroupDefinition.Id = null);
                }

                if (!alarmTypeInstance.ClassDefinition.Id.HasValue)
                {
                    var id = await connection.ExecuteCommandScalarAsync<int>(con => con.GetInsertClassDefinitionCommand(alarmTypeInstance.ClassDefinition), cancellation).ConfigureAwait(false);
                    alarmTypeInstance.ClassDefinition.Id = id;
                    uncommittedIdResets.Add(() => alarmTypeInstance.ClassDefinition.Id = null);
                }

                // Inserted after the class so the instance type row can reference the class Id.
                if (!alarmTypeInstance.Id.HasValue)
                {
                    var id = await connection.ExecuteCommandScalarAsync<int>(con => con.GetInsertAlarmTypeInstanceCommand(alarmTypeInstance), cancellation).ConfigureAwait(false);
                    alarmTypeInstance.Id = id;
                    uncommittedIdResets.Add(() => alarmTypeInstance.Id = null);
                }

                // Parameter definitions are inserted only together with a new definition. When a
                // definition already has an Id, its parameter definitions received their Ids
                // earlier through WithIdFromCache. For example, the first save of an alarm inserts
                // the definition and its parameter definitions; a later save with the same key
                // skips both.
                if (!definition.Id.HasValue)
                {
                    var id = await connection.ExecuteCommandScalarAsync<int>(con => con.GetInsertAlarmDefinitionCommand(definition), cancellation).ConfigureAwait(false);
                    definition.Id = id;
                    uncommittedIdResets.Add(() => definition.Id = null);

                    if (definition.ParameterDefinitions != null)
                    {
                        foreach (var paramDef in definition.ParameterDefinitions)
                        {
                            // A parameter definition equal to one already inserted reuses that Id
                            // without another insert.
                            if (parameterDefinitionIdCache.TryGetValue(paramDef, out int cachedId))
                            {
                                paramDef.Id = cachedId;
                            }
                            else
                            {
                                var paramDefId = await connection.ExecuteCommandScalarAsync<int>(con => con.GetInsertParameterDefinitionCommand(definition.Id.Value, paramDef), cancellation).ConfigureAwait(false);
                                paramDef.Id = paramDefId;
                                parameterDefinitionIdCache.TryAdd(paramDef, paramDef.Id);
                                // The reset removes the cache entry, so after a rollback the next
                                // equal definition is inserted again.
                                uncommittedIdResets.Add(() => parameterDefinitionIdCache.TryRemove(paramDef, out _));
                            }
                        }
                    }
                }

                // SchemaVersion is passed so the insert matches the schema of the open file.
                int stateId = await connection.ExecuteCommandScalarAsync<int>(con => con.GetInsertStateEntryCommand(state, this.SchemaVersion), cancellation).ConfigureAwait(false);
                state.Id = stateId;

                // Parameter values go last because they reference state.Id.
                await connection.ExecuteInsertParameterValuesAsync(state.Id, state.ParameterValues, cancellation).ConfigureAwait(false);
            }

            return state.Id;
        }

        public Task<RemStoredAlarmEntries> GetStoredEntriesAsync(int count, IEnumerable<IClause> whereStatements, Func<string, string> getTextIdFunc)
        {
            return ManageDatabaseAccessAsync(false, async (connection, cancellation) =>
            {
                // The clauses are rewritten in place, mapping their values and field names onto
                // alarm table columns before the select command is built from them.
                var clauses = (whereStatements as IClause[]) ?? whereStatements?.ToArray();
                clauses.FormatQueryValues<HistoricalAlarmColumns>(StoredEntrySqlCommand.FormatAlarmQueryValues);
                clauses.FormatQueryFieldNames<HistoricalAlarmColumns>(StoredEntrySqlCommand.FormatAlarmQueryFieldNames, null);

                List<int> historicalAlarmIds = new List<int>();
                List<RemStoredAlarmState> alarmStates = new List<RemStoredAlarmState>();
                var alarmDefinitions = new Dictionary<int, IStoredAlarmDefinition>();
                var groupDefinitions = new Dictionary<int, RemStoredAlarmGroupDefinition>();
                var classDefinitions = new Dictionary<int, RemStoredClassDefinition>();
                var typeInstances = new Dictionary<int, RemStoredAlarmInstanceType>();

                using (var selectCommand = connection.GetHistoricalAlarmsSelectCommand(null, clauses))
                using (var reader = await selectCommand.ExecuteReaderAsync(cancellation).ConfigureAwait(false))
                {
                    while (await reader.ReadAsync(cancellation).ConfigureAwait(false))
                    {
                        // Each row carries a state together with its definition, group, instance
                        // type and class. The dictionaries keep each shared definition once by Id.
                        // An alarm definition is read from the row only when its Id has not been
                        // seen yet.
                        var state = reader.GetRemStoredAlarmState(this.SchemaVersion);

                        if (!alarmDefinitions.ContainsKey(state.AlarmDefinitionId))
                        {
                            var alarmDefinition = reader.GetStoredAlarmDefinition();
                            alarmDefinitions.Add(alarmDefinition.Id, alarmDefinition);
                        }

                        var groupDefinition = reader.GetRemStoredAlarmGroupDefinition();
                        if (!groupDefinitions.ContainsKey(groupDefinition.Id))
                        {
                            groupDefinitions.Add(groupDefinition.Id, groupDefinition);
                        }

                        var typeInstance = reader.GetRemStoredAlarmInstanceType();
                        if (!typeInstances.ContainsKey(typeInstance.Id))
                        {
                            typeInstances.Add(typeInstance.Id, typeInstance);
                        }

                        var classDefinition = reader.GetRemStoredClassDefinition();
                        if (!classDefinitions.ContainsKey(classDefinition.Id))
                        {
                            classDefinitions.Add(classDefinition.Id, classDefinition);
                        }

                        alarmStates.Add(state);

                        // Only states with a nonzero parameter count are queried again, so the
                        // second query is skipped when no state has parameters.
                        if (reader.GetValue<int>(StoredAlarmEntryColumns.ParameterCount) != 0)
                        {
                            historicalAlarmIds.Add(state.Id);
                        }
                    }
                }

                var parameters = new Dictionary<int, List<(RemParameterValue, int, int)>>();
                if (historicalAlarmIds.Any())
                {
                    using (var selectCommand = connection.GetHistoricalAlarmsParamSelectCommand(historicalAlarmIds.ToArray()))
                    using (var reader = await selectCommand.ExecuteReaderAsync(cancellation).ConfigureAwait(false))
                    {
                        while (await reader.ReadAsync(cancellation).ConfigureAwait(false))
                        {
                            var histId = reader.GetValue<int>(StoredParametersColumns.HistoricalId);
                            // Parameters are collected per historical Id. SystemLcid and
                            // getTextIdFunc are passed through for text resolution.
                            parameters.Add(histId, ParameterValueSqlCommands.GetStoredParameterValue(reader, SystemLcid, getTextIdFunc));
                        }
                    }

                    var parameterValues = new Dictionary<int, RemParameterValue[]>();
                    foreach (var parameterEntry in parameters)
                    {
                        // Turns each state's flat list of parameter tuples into the hierarchy that
                        // is returned.
                        parameterValues[parameterEntry.Key] = parameterEntry.Value.BuildHierarchicalParameterValues();
                    }

                    foreach (var state in alarmStates)
                    {
                        if (parameterValues.ContainsKey(state.Id))
                        {
                            state.ParameterValues = parameterValues[state.Id];

                            // Localized text parameters take the Lcid of their state's alarm
                            // texts, so both are read in the same language.
                            foreach (RemLocalizedTextParameterValue localizedParam in state.ParameterValues.Where(itm => itm is RemLocalizedTextParameterValue))
                            {
                                localizedParam.Lcid = state.AlarmTexts.Lcid;
                            }
                        }
                    }
                }

                // States keep reader order, while the definition arrays hold each Id once in
                // dictionary order.
                return new RemStoredAlarmEntries
                {
                    States = alarmStates.ToArray(),
                    AlarmDefinitions = alarmDefinitions.Values.ToArray(),
                    GroupDefinitions = groupDefinitions.Values.ToArray(),
                    ClassDefinitions = classDefinitions.Values.ToArray(),
                    TypeDefinitions = typeInstances.Values.ToArray(),
                };
            });
        }

        /// <summary>
        /// The key is built from name, localized name, localized text and group entry, and an equal
        /// key returns the cached entry along with any Id it already has. LocalizableName and
        /// LocalizableText are set only for complex definitions and are null otherwise.
        /// </summary>
        private DefinitionEntry CreateOrGetDefinition(StorableAlarmState alarm, ClassDefinitionEntry classDefinition, GroupDefinitionEntry groupDefinition, int priority, int alarmType)
        {
            var alarmDefinition = alarm.GetStorableAlarmDefinition();

            var key = DefinitionEntry.Key.Create(alarmDefinition.Name, alarmDefinition.LocalizedName, alarmDefinition.LocalizedText, groupDefinition);

            var complexAlarmDefinition = alarmDefinition as HistoricalComplexAlarmDefinition;

            return definitionCache.AddOrGet(key, () => new DefinitionEntry
            {
                Name = alarmDefinition.Name,
                GroupDefinition = groupDefinition,
                LocalizableName = complexAlarmDefinition?.LocalizableName,
                LocalizableText = complexAlarmDefinition?.LocalizableText,
                SystemLocalizedName = alarmDefinition.LocalizedName,
                SystemLocalizedText = alarmDefinition.LocalizedText,
                Checksum = key.Checksum,
                Type = alarmType
            });
        }

        /// <summary>
        /// Only Name and LocalizedName form the key. A class with the same two values but a
        /// different acknowledge mode or state texts therefore reuses the entry first created.
        /// </summary>
        private ClassDefinitionEntry CreateOrGetClassDefinition(StorableClassDefinition alarmClass)
        {
            var key = ClassDefinitionEntry.Key.Create(alarmClass.Name, alarmClass.LocalizedName);

            return classDefinitionCache.AddOrGet(key, () => new ClassDefinitionEntry
            {
                Name = alarmClass.Name,
                AcknowledgeMode = (int)alarmClass.AcknowledgeMode,
                SystemLocalizedName = alarmClass.LocalizedName,
                SystemLocalizedStateTextAcknowledgedInactive = alarmClass.LocalizedStateTextAcknowledgedInactive,
                SystemLocalizedStateTextActive = alarmClass.LocalizedStateTextActive,
                SystemLocalizedStateTextActiveAcknowledged = alarmClass.LocalizedStateTextActiveAcknowledged,
                SystemLocalizedStateTextCleared = alarmClass.LocalizedStateTextCleared,
                SystemLocalizedStateTextInactive = alarmClass.LocalizedStateTextInactive,
                Checksum = key.Checksum
            });
        }

        /// <summary>
        /// The entry is built from the key's own FullName and localized name, and the checksum also
        /// comes from the key.
        /// </summary>
        private GroupDefinitionEntry CreateOrGetGroupDefinition(StorableAlarmGroupDefinition alarmGroup)
        {
            var key = GroupDefinitionEntry.Key.Create(alarmGroup.FullName, alarmGroup.LocalizedName);

            return groupDefinitionCache.AddOrGet(key, () => new GroupDefinitionEntry
            {
                FullName = key.FullName,
                SystemLocalizedName = key.SystemLocalizedName,
                Checksum = key.Checksum
            });
        }

        /// <summary>
        /// A candidate entry is built and looked up by itself. If an equal entry is cached, the
        /// candidate is discarded and the cached one is returned, possibly with its Id set.
        /// </summary>
        private AlarmInstanceTypeEntry CreateOrGetAlarmTypeInstance(StorableAlarmInstanceType instanceType, string alarmTypeName, ClassDefinitionEntry classDefinition)
        {
            var typeEntry = new AlarmInstanceTypeEntry
            {
                TypeName = alarmTypeName,
                Name = instanceType.Name,
                Value = instanceType.Value,
                BitNumber = instanceType.BitNumber,
                LowActive = instanceType.LowActive,
                Priority = instanceType.Priority,
                ClassDefinition = classDefinition
            };

            return instanceTypeCache.AddOrGet(typeEntry, () => typeEntry);
        }

        /// <summary>
        /// Copies a cached Id onto the entry and leaves its Id untouched when the definition has
        /// not been inserted yet.
        /// </summary>
        private ParameterDefinitionEntry WithIdFromCache(ParameterDefinitionEntry paramDefinitionEntry)
        {
            if (parameterDefinitionIdCache.TryGetValue(paramDefinitionEntry, out int id))
            {
                paramDefinitionEntry.Id = id;
            }

            return paramDefinitionEntry;
        }
    }
}
