/*
 * Stores trend samples in an SQL-backed historical file and reads them back. SaveEntriesAsync
 * writes a whole batch in one transaction and puts each new row id back onto the caller's sample
 * objects. SaveTrendSampleAsync takes each sample's trend definition from a per-instance cache and
 * inserts the definition row the first time it is used. The read methods let the where-clause
 * extensions rewrite field names and values into trend columns. They then turn reader rows into
 * samples plus one definition per distinct trend id. Every save batch on an instance shares the
 * same cache, and a definition's id is set back to null when the batch that inserted it fails.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.CFInteroperability;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using RaldeRen.Runtime.SqlFileStorage.SqlCommands;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.TrendServer;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RemSampleStates = RaldeRen.Runtime.TrendServer.RemSampleStates;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public class StoredTrendSamplesFile : RawSqlFileStorageWithNotesBase, IHistoricalFileStorage<TrendSampleToStore>
    {
        /// <summary>
        /// Keyed by name, localized text and value type name. An entry's Id is null until its
        /// definition row has been inserted, and GetOrAdd keeps one stored entry per key, so
        /// concurrent batches share the same TrendEntry object.
        /// </summary>
        private readonly ConcurrentDictionary<TrendEntry.Key, TrendEntry> trendDefinitionCache = new ConcurrentDictionary<TrendEntry.Key, TrendEntry>();

        public Task<bool> SaveEntriesAsync(TrendSampleToStore[] samples)
        {
            // An empty batch reports success without opening a connection or a transaction.
            if(samples.Length == 0) return Task.FromResult(true);

            RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.TraceVerbose(TrendSystemTraceGroups.Storage, $"Save {samples.Length} trend samples to database.");
            return ManageDatabaseAccessAsync(true, async (connection, cancellation) =>
            {
                using (DebugTrace.GetDurationTracker(RuntimeTraceGroupNames.FileManager,
                    StorageManagerTraceGroups.ExecutingSqlCommand, $"Transaction {Guid.NewGuid()}"))
                using (var transaction = connection.BeginTransaction())
                {
                    // Samples are written one by one inside a single transaction, so either all of
                    // them are committed or none are; a cancellation between samples throws before
                    // the commit.
                    // Definitions first inserted by this batch get their cached id cleared again
                    // when it fails, because their rows are then never committed.
                    var newDefinitions = new List<TrendEntry>();
                    try
                    {
                        foreach (var sample in samples)
                        {
                            cancellation.ThrowIfCancellationRequested();
                            // The row id, or -1 for a null sample, is written onto the caller's
                            // array element as each sample is saved, so HistoricalId can be read
                            // after the task completes.
                            sample.HistoricalId = await SaveTrendSampleAsync(sample.SampleToStore, connection, cancellation, newDefinitions).ConfigureAwait(false);
                        }
                        // Commit runs only after every sample has been written. An exception
                        // before this point leaves the transaction uncommitted, and the using
                        // block disposes it.
                        transaction.Commit();
                    }
                    catch
                    {
                        foreach (var definition in newDefinitions) definition.Id = null;
                        // A bare throw rethrows the original exception with its stack, so the
                        // caller sees the real failure after the cache has been reset.
                        throw;
                    }
                    return true;
                }
            });
        }

        protected override void OnUpdatePropertiesFromMetaData(RawSqlFileEntryMetaBase.DbMetadataCollection metaData)
        {
            base.OnUpdatePropertiesFromMetaData(metaData);
        }

        protected override void OnAddMetadata(RawSqlFileEntryMetaBase.DbMetadataCollection metaData)
        {
            base.OnAddMetadata(metaData);
        }

        /// <summary>
        /// Returns -1 for a null sample instead of throwing, so one empty slot in a batch does not
        /// abort the transaction. A definition inserted here is added to newDefinitions.
        /// </summary>
        private async Task<int> SaveTrendSampleAsync(StorableTrendSample storableSample, DbConnection connection, CancellationToken ct, List<TrendEntry> newDefinitions)
        {
            if (storableSample == null) return -1;
            // Samples with equal name, text and type name share one cached TrendEntry, so the
            // definition row is inserted once and its id is reused by later samples.
            TrendEntry trendEntry = GetOrCreateTrendDefinition(
                storableSample.TrendName, storableSample.LocalizedTrendText, storableSample.TypeName);
            var sampleEntry = new SampleEntry
            {
                Timestamp = storableSample.Timestamp.Ticks,
                Value = storableSample.Int64BitsValue,
                State = (int)storableSample.State,
                Trend = trendEntry
            };

            using (RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.GetTracker(
                TrendSystemTraceGroups.Storage, "SaveTrendSampleDBTransaction"))
            {
                // A cached definition without an id has not been inserted yet; inserting it first
                // gives the sample a trend id to reference. After that the cached entry keeps the
                // id, unless its batch fails, and later samples skip this insert.
                if (trendEntry.Id == null)
                {
                    trendEntry.Id = await connection.ExecuteCommandScalarAsync<int>(
                        con => TrendSqlCommands.GetInsertTrendDefinitionCommand(con, trendEntry), ct).ConfigureAwait(false);
                    newDefinitions.Add(trendEntry);
                }
                // The scalar returned by the insert command is taken as the new sample row id.
                sampleEntry.Id = await connection.ExecuteCommandScalarAsync<int>(
                    con => TrendSqlCommands.GetInsertSampleEntryCommand(con, sampleEntry), ct).ConfigureAwait(false);
            }

            return sampleEntry.Id;
        }

        public Task<RemStoredTrendEntries> GetStoredEntriesAsync(IEnumerable<IClause> whereStatements, Func<string, string> getTextIdFunc)
        {
            return ManageDatabaseAccessAsync(false, async (connection, cancellation) =>
            {
                // A passed array is reused as it is. Either way, the formatting below changes the
                // caller's clause objects. A null sequence stays null, and both format helpers
                // then do nothing.
                var whereClauses = whereStatements as IClause[] ?? whereStatements?.ToArray();

                // Values are converted before fields are renamed, because for plain clauses
                // FormatQueryValues finds the column by parsing the still unchanged FieldName as a
                // TrendSampleColumns name.
                whereClauses.FormatQueryValues<TrendSampleColumns>(StoredEntrySqlCommand.FormatTrendQueryValues);

                // Null is passed for unknown names, so fields that don't parse as
                // TrendSampleColumns keep their name. The returned list of those names is
                // discarded.
                whereClauses.FormatQueryFieldNames<TrendSampleColumns>(StoredEntrySqlCommand.FormatTrendQueryFieldNames, null);

                var trendSamples = new List<RemStoredTrendSample>();
                var trendDefinitions = new Dictionary<int, RemStoredTrendDefinition>();

                using (var selectCommand =
                    StoredEntrySqlCommand.GetHistoricalTrendDataSelectCommand(connection, whereClauses))
                using (var reader = await selectCommand.ExecuteReaderAsync(cancellation).ConfigureAwait(false))
                {
                    while (await reader.ReadAsync(cancellation).ConfigureAwait(false))
                    {
                        var trendSample = StoredEntrySqlCommand.GetRemStoredTrendSample(reader);
                        // Each row carries both sample and definition columns. The definition is
                        // read only from the first row of each trend id, so the result lists every
                        // definition once.
                        if (!trendDefinitions.ContainsKey(trendSample.TrendDefinitionId))
                        {
                            var trendDef = StoredEntrySqlCommand.GetRemStoredTrendDefinition(reader);
                            trendDefinitions.Add(trendDef.Id, trendDef);
                        }
                        trendSamples.Add(trendSample);
                    }
                }
                // StorageInfo is left unset here.
                return new RemStoredTrendEntries
                {
                    Samples = trendSamples.ToArray(),
                    TrendDefinitions = trendDefinitions.Values.ToArray()
                };
            });
        }

        /// <summary>
        /// Returns one tuple per row read, in the order the query returns them. The select command
        /// receives the trend names and both interval bounds.
        /// </summary>
        public Task<(string storeName, RemSample lastValue, RemSample nextValue)[]> GetSamplesOutsideIntervallAsync(
            string[] trendNames, DateTime fromTime, DateTime toTime)
        {
            return ManageDatabaseAccessAsync(false, async (connection, cancellation) =>
            {
                var trendSamplesOutsideInterval = new List<(string storeName, RemSample lastValue, RemSample nextValue)>();
                using (var selectCommand =
                    StoredEntrySqlCommand.GetSamplesOutsideIntervalCommand(connection, trendNames, fromTime, toTime))
                using (var reader = await selectCommand.ExecuteReaderAsync(cancellation).ConfigureAwait(false))
                {
                    while (await reader.ReadAsync(cancellation).ConfigureAwait(false))
                        trendSamplesOutsideInterval.Add(StoredEntrySqlCommand.GetSamplesOutsideInterval(reader));
                }
                return trendSamplesOutsideInterval.ToArray();
            });
        }

        #region Helper

        TrendEntry GetOrCreateTrendDefinition(string name, string localizedText, string valueTypeName)
        {
            var key = TrendEntry.Key.Create(name, localizedText, valueTypeName);
            // The factory sets no Id, so the next save that uses a new entry inserts its
            // definition row.
            return trendDefinitionCache.GetOrAdd(key, _ => new TrendEntry()
            {
                Name = name,
                SystemLocalizedText = localizedText,
                ValueTypeName = valueTypeName
            });
        }

        #endregion

        protected override Task OnCreateDatabaseAsync(DbConnection connection, CancellationToken ct)
        {
            // Without a factory instance no database is created, and the returned task is already
            // completed.
            return DataBaseClientFactory.Instance?.CreateDatabaseAsync(connection, DatabaseFiles.TrendArchiveFile, ct) ?? Task.CompletedTask;
        }
    }

    /// <summary>
    /// Id is the value that RemStoredTrendSample.TrendDefinitionId refers to.
    /// </summary>
    public class RemStoredTrendDefinition
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LocalizedText { get; set; }
        public string ValueTypeName { get; set; }
    }

    public class RemStoredTrendSample
    {
        public int TrendDefinitionId { get; set; }
        public RemSampleStates State { get; set; }
        public DateTime Timestamp { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// Samples refer to definitions by id instead of embedding them, so each definition appears
    /// once per result.
    /// </summary>
    public class RemStoredTrendEntries
    {
        public RemStoredTrendSample[] Samples { get; set; }
        public RemStoredTrendDefinition[] TrendDefinitions { get; set; }
        public RemHistoricalStorage StorageInfo { get; set; }
    }
}
