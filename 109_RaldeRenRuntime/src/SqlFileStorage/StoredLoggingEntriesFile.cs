/*
 * Stores batches of logging entries in a SQL database and reads them back as remote result
 * objects. SaveEntriesAsync runs one transaction per batch and hands each entry to
 * SaveLoggingEntryAsync, which writes texts, object values, category, event, parameter
 * definitions, the entry row and its parameter values; entries with note text also get a note.
 * Three instance caches keep category, event and parameter definition Ids across batches, so a
 * definition that was already written is not inserted again, and every Id cached during a failing
 * batch is undone. GetStoredEntriesAsync runs one query for entries with their event and category
 * columns, then a second query for the parameter values of entries that have any, and attaches
 * them per entry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.LoggingServer;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using RaldeRen.Runtime.SqlFileStorage.Extensions;
using RaldeRen.Runtime.SqlFileStorage.SqlCommands;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public class StoredLoggingEntriesFile : RawSqlFileStorageWithNotesBase
    {

        /// <summary>
        /// Keyed by a key built from the category's full name. The cached instance itself is
        /// reused, so an Id set on it is seen by every later entry of that category.
        /// </summary>
        private readonly ConcurrentDictionary<CategoryEntry.Key, CategoryEntry> categoryEntryCache = new ConcurrentDictionary<CategoryEntry.Key, CategoryEntry>();
        /// <summary>
        /// Keyed by event name together with the category entry, so the same event name under two
        /// categories yields two event entries.
        /// </summary>
        private readonly ConcurrentDictionary<EventEntry.Key, EventEntry> eventEntryCache = new ConcurrentDictionary<EventEntry.Key, EventEntry>();
        /// <summary>
        /// Maps a parameter definition to its row Id through ParameterDefinitionEntry equality.
        /// Distinct in SaveLoggingEntryAsync uses the same comparison, so equal definitions share
        /// one cached Id.
        /// </summary>
        private readonly ConcurrentDictionary<ParameterDefinitionEntry, int> parameterDefinitionIdCache = new ConcurrentDictionary<ParameterDefinitionEntry, int>();

        protected override Task OnCreateDatabaseAsync(DbConnection connection, CancellationToken ct)
        {
            // When no DataBaseClientFactory instance is set, creation is skipped and an already
            // completed task is returned.
            return DataBaseClientFactory.Instance?.CreateDatabaseAsync(connection, DatabaseFiles.LoggingFile, ct) ?? Task.CompletedTask;
        }
        
        public Task<bool> SaveEntriesAsync(StorableLoggingEntry[] entries)
        {
            // An empty batch reports success without calling ManageDatabaseAccessAsync.
            if (entries.Length == 0) return Task.FromResult(true);
            
            // The lambda gets its connection and token from ManageDatabaseAccessAsync. A fresh
            // Guid in the trace label keeps the durations of concurrent transactions apart.
            return ManageDatabaseAccessAsync(true, async (connection, ct) => {
                using (DebugTrace.GetDurationTracker(RuntimeTraceGroupNames.FileManager,
                    StorageManagerTraceGroups.ExecutingSqlCommand, $"Transaction {Guid.NewGuid()}"))
                {
                    // One undo for each Id the batch caches. They run when the batch fails, because
                    // its rows are then never committed.
                    List<Action> uncommittedIdResets = new List<Action>();
                    try {
                        // Disposing a DbTransaction that was never committed rolls it back, so an
                        // exception anywhere in this block leaves no rows from the batch.
                        using (DbTransaction transaction = connection.BeginTransaction()) {
                        
                            foreach (StorableLoggingEntry entry in entries)
                            {
                                // The row Id is written back onto the caller's entry, and the note
                                // below uses it as its link.
                                int historicalLogId = await this.SaveLoggingEntryAsync(entry, connection, ct, uncommittedIdResets).ConfigureAwait(false);
                                entry.HistoricalId = historicalLogId;
                            
                                // Only entries with non-empty note text get a note row, inside the
                                // same transaction block as the entry.
                                if (!string.IsNullOrEmpty(entry.NoteText))
                                {
                                    StorableNote note = new StorableNote
                                    {
                                        HistoricalId = entry.HistoricalId,
                                        MachineName = entry.Machine,
                                        Text = entry.NoteText,
                                        Timestamp = entry.Timestamp,
                                        UserName = entry.User
                                    };
                                
                                    await this.InternalAddNoteAsync(note, connection, ct).ConfigureAwait(false);
                                }
                            }

                            // Commit runs only after every entry and note succeeded. If Commit
                            // itself throws, the catch below still undoes the cached Ids.
                            transaction.Commit();
                        }
                    } catch {
                        // Undos run in the order they were added. The exception is then rethrown,
                        // so a failed batch never returns false.
                        foreach (Action reset in uncommittedIdResets) reset();
                        throw;
                    }
                }

                // true means the batch was committed; failures reach the caller as exceptions.
                return true;
            });
        }

        /// <summary>
        /// Writes one entry and returns its row Id, or -1 for a null entry. Texts and object values
        /// are inserted first, then the category, the event, the parameter definitions, the entry
        /// and finally its parameter values. Each later row refers to Ids assigned by the earlier
        /// inserts. Each Id cached here adds its undo to uncommittedIdResets.
        /// </summary>
        private async Task<int> SaveLoggingEntryAsync(StorableLoggingEntry storableLoggingEntry, DbConnection connection, CancellationToken ct, List<Action> uncommittedIdResets) {
            if (storableLoggingEntry == null) return -1;

            // The entry's localized fields keep what AddOnce returns for each text. The Ids of
            // those texts are filled in by the text inserts further down.
            List<TextTableEntry> textEntries = new List<TextTableEntry>();

            // The cached category and event instances are shared across batches. Their Ids persist
            // once their batch commits, so later entries of the same event skip those inserts.
            CategoryEntry categoryEntry = this.CreateOrGetCategoryEntry(storableLoggingEntry.EventDefinition.CategoryDefinition);
            // The event key includes the category entry resolved just above, so the category must
            // be resolved first.
            EventEntry eventEntry = this.CreateOrGetEventEntry(storableLoggingEntry.EventDefinition, categoryEntry);
            LoggingEntry loggingEntry = new LoggingEntry
            {
                Event = eventEntry,
                Timestamp = storableLoggingEntry.Timestamp.UtcTicks,
                UTCOffset = DbTimestamp.GetUtcOffset10(storableLoggingEntry.Timestamp),
                LocalizedCategoryName = textEntries.AddOnce(storableLoggingEntry.LogTexts?.LocalizedParentName),
                LocalizedName = textEntries.AddOnce(storableLoggingEntry.LogTexts?.LocalizedName),
                LocalizedText = textEntries.AddOnce(storableLoggingEntry.LogTexts?.LocalizedText),
                Lcid = storableLoggingEntry.Lcid
            };

            List<ObjectValueEntry> objectValueEntries = new List<ObjectValueEntry>();
            
            if (storableLoggingEntry.ParameterValues != null) {
                // Definitions come from every non-null parameter value, storable or not. They are
                // deduplicated and pick up any cached Id. The result replaces ParameterDefinitions
                // on the shared cached event each time an entry of that event is saved. Object
                // values found while converting are collected in objectValueEntries.
                eventEntry.ParameterDefinitions = storableLoggingEntry.ParameterValues
                    .Where(itm => itm != null)
                    .SelectMany(item => item.ToDbParameterDefinitions(objectValueEntries))
                    .Distinct().Select(this.WithIdFromCache).ToArray();

                // Values are produced only for Storable parameters. They receive the definitions
                // built just above, so that step must come first.
                loggingEntry.ParameterValues = storableLoggingEntry.ParameterValues
                    .Where(itm => itm != null && itm.Storable)
                    .SelectMany(item => item.ToDbParameterValues(objectValueEntries, textEntries, eventEntry.ParameterDefinitions)).ToArray();
            }

            // Texts and object values are inserted once for each entry that uses them. Unlike
            // categories, events and parameter definitions, they are not cached.
            foreach (TextTableEntry textEntry in textEntries) {
                textEntry.Id = await connection.ExecuteCommandScalarIIAsync<int>(
                        con => con.GetInsertTextCommand(textEntry), ct).ConfigureAwait(false);
            }
            foreach (ObjectValueEntry objValue in objectValueEntries) {
                objValue.Id = await connection.ExecuteCommandScalarIIAsync<int>(
                        con => con.GetInsertObjectCommand(objValue), ct).ConfigureAwait(false);
            }

            // The category is inserted only while it has no Id. The Id is assigned before the
            // transaction commits and is cleared again when the batch fails.
            if (!categoryEntry.Id.HasValue) {
                categoryEntry.Id = await connection.ExecuteCommandScalarIIAsync<int>(
                    con => con.GetInsertLoggingCategoryCommand(categoryEntry), ct).ConfigureAwait(false);
                // The undo is registered only when this call inserted the row. An Id that came
                // from an earlier committed batch is never cleared.
                uncommittedIdResets.Add(() => categoryEntry.Id = null);
            }

            if (!eventEntry.Id.HasValue) {
                eventEntry.Id = await connection.ExecuteCommandScalarIIAsync<int>(
                    con => con.GetInsertLoggingEventCommand(eventEntry), ct).ConfigureAwait(false);
                uncommittedIdResets.Add(() => eventEntry.Id = null);
            }

            if (eventEntry.ParameterDefinitions != null)
            {
                foreach (ParameterDefinitionEntry paramDef in eventEntry.ParameterDefinitions) {
                    // The cache is checked again here. Another entry in this batch, or a
                    // concurrent batch, may have inserted an equal definition after
                    // WithIdFromCache ran.
                    if (this.parameterDefinitionIdCache.TryGetValue(paramDef, out int parameterDefinitionId)) {
                        paramDef.Id = parameterDefinitionId;

                    } else {
                        // eventEntry.Id.Value is set by the event step above, so this insert must
                        // follow it.
                        paramDef.Id = await connection.ExecuteCommandScalarAsync<int>(
                            con => con.GetInsertParameterDefinitionCommand(eventEntry.Id.Value, paramDef),
                            ct).ConfigureAwait(false);
                        // TryAdd fails when an equal definition was cached meanwhile. In that case
                        // no undo is registered, and the new Id stays only on this definition
                        // instance.
                        if (this.parameterDefinitionIdCache.TryAdd(paramDef, paramDef.Id)) {
                            uncommittedIdResets.Add(() => this.parameterDefinitionIdCache.TryRemove(paramDef, out _));
                        }
                    }
                }
            }

            string userName = storableLoggingEntry.User;
            string machineName = storableLoggingEntry.Machine;
            // User and machine go into the entry insert as separate arguments. The returned Id is
            // the key for the parameter values written next.
            loggingEntry.Id = await connection.ExecuteCommandScalarAsync<int>(
                con => con.GetInsertLoggingEntryCommand(loggingEntry, userName, machineName), ct).ConfigureAwait(false);

            await connection.ExecuteInsertParameterValuesAsync(loggingEntry.Id, loggingEntry.ParameterValues, ct).ConfigureAwait(false);

            return loggingEntry.Id;
        }

        private CategoryEntry CreateOrGetCategoryEntry(StorableLoggingCategoryDefinition categoryDefinition)
        {
            // Only the full name forms the key. The localized name is taken from the first
            // definition seen and is not updated by later ones.
            CategoryEntry.Key key = CategoryEntry.Key.Create(categoryDefinition.FullName);
            return this.categoryEntryCache.GetOrAdd(key, _ => new CategoryEntry {
                FullName = categoryDefinition.FullName, 
                SystemLocalizedName = categoryDefinition.LocalizedName
            });
        }

        private EventEntry CreateOrGetEventEntry(StorableLoggingEventDefinition eventDefinition, CategoryEntry categoryEntry)
        {
            EventEntry.Key key = EventEntry.Key.Create(eventDefinition.Name, categoryEntry);
            // Name, localized texts and category are fixed by the first definition seen for this
            // key. Later differences in localized text are ignored.
            return this.eventEntryCache.GetOrAdd(key, _ => new EventEntry{
                Name = eventDefinition.Name, 
                SystemLocalizedName = eventDefinition.LocalizedName, 
                SystemLocalizedText = eventDefinition.LocalizedText,
                Category = categoryEntry
            });
        }
        
        /// <summary>
        /// Used inside the LINQ pipeline above. On a cache miss the Id is left as it is, and the
        /// definition is inserted in the parameter definition step.
        /// </summary>
        private ParameterDefinitionEntry WithIdFromCache(ParameterDefinitionEntry paramDefinitionEntry)
        {
            if (this.parameterDefinitionIdCache.TryGetValue(paramDefinitionEntry, out int id)) {
                paramDefinitionEntry.Id = id;
            }
            return paramDefinitionEntry;
        }

        public Task<RemStoredLoggingEntries> GetStoredEntriesAsync(int count, IEnumerable<IClause> whereStatements, Func<string, string> getServerTextIdFunc) {
            
            return ManageDatabaseAccessAsync(false, async (connection, ct) =>
            {
                List<RemStoredLoggingEntry> loggingEntries = new List<RemStoredLoggingEntry>();

                Dictionary<int, RemStoredLoggingEventDefinition> eventDefs = new Dictionary<int, RemStoredLoggingEventDefinition>();
                Dictionary<int, RemStoredLoggingCategoryDefinition> categoryDefs = new Dictionary<int, RemStoredLoggingCategoryDefinition>();

                // An array argument is reused as it is; any other sequence is copied. A null
                // whereStatements stays null.
                IClause[] clauses = whereStatements as IClause[] ?? whereStatements?.ToArray();
                clauses.FormatQueryValues<HistoricalLogEntryColumns>(StoredEntrySqlCommand.FormatLoggingQueryValues);

                List<int> historicalLogIds = new List<int>();

                // Each row carries the entry together with its event and category columns. The
                // definitions are read only the first time their Id appears, so each is returned
                // once.
                using (DbCommand selectCommand = StoredEntrySqlCommand.GetHistoricalLogEntriesSelectCommand(connection, null, clauses))
                using (DbDataReader reader = await selectCommand.ExecuteReaderAsync(ct).ConfigureAwait(false))
                {
                    while (await reader.ReadAsync(ct).ConfigureAwait(false)) {
                        RemStoredLoggingEntry loggingEntry = StoredEntrySqlCommand.GetRemStoredLoggingEntry(reader);

                        if (!eventDefs.ContainsKey(loggingEntry.EventDefinitionId)) {
                            RemStoredLoggingEventDefinition eventDef = StoredEntrySqlCommand.GetRemStoredLoggingEventDefinition(reader);
                            eventDefs.Add(eventDef.Id, eventDef);
                            if (!categoryDefs.ContainsKey(eventDef.CategoryDefinitionId)) {
                                RemStoredLoggingCategoryDefinition categoryDef = StoredEntrySqlCommand.GetRemStoredLoggingCategoryDefinition(reader);
                                categoryDefs.Add(eventDef.CategoryDefinitionId, categoryDef);
                            }
                        }

                        loggingEntries.Add(loggingEntry);

                        // Only entries with a nonzero parameter count are queried again. When none
                        // has parameters, the second query is skipped entirely.
                        if (reader.GetValue<int>(StoredLoggingSqlQueryColumns.ParameterCount) != 0) {
                            historicalLogIds.Add(loggingEntry.Id);
                        }
                    }
                }
                
                Dictionary<int, List<(RemParameterValue, int, int)>> parameters = new Dictionary<int, List<(RemParameterValue, int, int)>>();
                if (historicalLogIds.Any()) {

                    using (DbCommand selectCommand = ParameterValueSqlCommands.GetHistoricalLogsParamSelectCommand(connection, historicalLogIds.ToArray()))
                    using (DbDataReader reader = await selectCommand.ExecuteReaderAsync(ct).ConfigureAwait(false))
                    {
                        while (await reader.ReadAsync(ct).ConfigureAwait(false))
                        {
                            int historicalId = reader.GetValue<int>(StoredParametersColumns.HistoricalId);
                            // Values are read with the system Lcid and the caller's function for
                            // server text Ids, and grouped under the entry's HistoricalId.
                            parameters.Add(historicalId, ParameterValueSqlCommands.GetStoredParameterValue(reader, SystemLcid, getServerTextIdFunc));
                        }
                    } 

                    foreach (List<(RemParameterValue, int, int)> p in parameters.Values) {
                        // Each entry's list is arranged into its hierarchy, called with -1, before
                        // any value is handed out.
                        p.BuildHierarchicalParameterValues(-1);
                    }

                    foreach (RemStoredLoggingEntry loggingEntry in loggingEntries) {
                        // This loop does no awaited I/O, so cancellation is checked explicitly
                        // once per entry.
                        ct.ThrowIfCancellationRequested();
                        
                        if (parameters.ContainsKey(loggingEntry.Id)) {
                            HistoricalLoggingEntryBase baseEntry = loggingEntry;
                            // Only the RemParameterValue of each tuple is kept, in list order. The
                            // two ints are not passed on.
                            baseEntry.ParameterValues = parameters[loggingEntry.Id].Select(x => x.Item1).ToArray();
                            
                            // Localized text values are set to their entry's Lcid, replacing
                            // whatever Lcid they had after being read with the system Lcid.
                            foreach (RemParameterValue paramValue in baseEntry.ParameterValues.Where(itm => itm is RemLocalizedTextParameterValue)) {
                                ((RemLocalizedTextParameterValue)paramValue).Lcid = baseEntry.Lcid;
                            }
                        }
                    }
                }

                // Entries keep the order of the first query. Event and category definitions appear
                // once each.
                return new RemStoredLoggingEntries {
                    Entries = loggingEntries.ToArray(),
                    EventDefinitions = eventDefs.Values.ToArray(),
                    CategoryDefinitions = categoryDefs.Values.ToArray()
                };
            });
        }
    }
}
