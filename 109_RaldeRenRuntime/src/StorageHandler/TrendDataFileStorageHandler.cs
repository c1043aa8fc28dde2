/*
 * Stores trend samples through a buffered current-context file handler and answers queries against
 * both the buffer and the sample files. Incoming samples are wrapped and posted to a
 * TrendStorageBuffer. Reads from a file turn its stored data into flat RemSampleExt rows, using
 * trend-definition indexes looked up from the trend server. GetSamplesOutsideIntervallAsync merges
 * the buffer, the current file and the matching indexed files to find the nearest sample on each
 * side of a time window for each trend. The trend server reference is set in OnInitialize and is
 * needed by the index lookups and by the historical copies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.TrendServer;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.Internals.RuntimeServerAsync<RaldeRen.ProjectFileModel.TrendSystem, RaldeRen.Runtime.TrendServer.TrendSystemTraceGroups>;

namespace RaldeRen.Runtime.StorageHandler
{
    public class TrendDataFileStorageHandler :
        CurrentContextFileStorageHandler<StoredTrendSamplesFile, TrendSampleToStore, RemSampleExt>,
        ITrendDataStorageHandler
    {
        /// <summary>
        /// Resolved in OnInitialize and null before that; index lookups and CopyToLocationHandler
        /// dereference it.
        /// </summary>
        private ITrendServer trendServer;

        /// <summary>
        /// Each handler is bound to the TrendServer and gets its own new buffer instance.
        /// </summary>
        public TrendDataFileStorageHandler() : base(RemRaldeRenServers.TrendServer, new TrendStorageBuffer())
        {
        }

        internal class Constants
        {
            /// <summary>
            /// Returned by GetFileExtension and GetIndexFileName below, so trend files use fixed
            /// names instead of configured ones.
            /// </summary>
            internal const string FILE_EXTENSION = ".vwa";
            internal const string TREND_INDEX_FILE = "TrendFiles.idx";
        }

        protected override string GetFileExtension() { return Constants.FILE_EXTENSION; }

        protected override string GetIndexFileName() { return Constants.TREND_INDEX_FILE; }

        /// <summary>
        /// The trend server is assigned before calling the base, so it is already set by the time
        /// base initialization finishes.
        /// </summary>
        protected override void OnInitialize(IObjectService objectService)
        {
            this.trendServer = objectService.GetObject<ITrendServer>();

            base.OnInitialize(objectService);
        }

        public async Task ClearCacheAsync(ExecutingUserInfo user)
        {
            TraceSource.TraceInformation(Runtime.TrendServer.TrendSystemTraceGroups.Storage, "TrendDataFileStorageHandler.ClearCacheAsync");
        }

        public Task SaveSamplesAsync(StorableTrendSample[] samplesToStore)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A null sample is traced and ignored with a completed task instead of throwing; any other
        /// sample is wrapped and posted to the buffer.
        /// </summary>
        public Task AddSampleToCacheAsync(StorableTrendSample sampleToStore)
        {
            if (sampleToStore == null)
            {
                TraceSource.TraceError(Runtime.TrendServer.TrendSystemTraceGroups.Storage, "TrendDataFileStorageHandler.AddSampleToCacheAsync: Sample is null!");
                return Task.CompletedTask;
            }

            return this.PostEntryAsync(new TrendSampleToStore { SampleToStore = sampleToStore });
        }

        protected override async Task<RemSampleExt[]> OnGetInternalEntriesFromFileAsync(StoredTrendSamplesFile file, int maxData, IEnumerable<IClause> dataClauses)
        {
            // Server text ids are resolved through the language server's GetServerTextId, and a
            // null result becomes an empty array.
            var storedData = await file.GetStoredEntriesAsync(dataClauses, this.LanguageServer.GetServerTextId).ConfigureAwait(false);

            if (storedData == null)
                return Array.Empty<RemSampleExt>();

            storedData.StorageInfo = file.ToRemHistoricalStorage(this);

            // Indexes are looked up by this handler's name for the file's trend definitions and
            // drive the flattening step.
            var indexes = await this.trendServer.GetTrendDefinitionIndexesAsync(this.Name, storedData.TrendDefinitions).ConfigureAwait(false);

            return storedData.ToFlatTrendSamples(indexes).ToArray();
        }

        /// <summary>
        /// The historical copy shares the path factory, name, language server and trend server, but
        /// points at currentUrl.
        /// </summary>
        protected override HistoricalFileStorageHandler<StoredTrendSamplesFile, RemSampleExt> CopyToLocationHandler(string currentUrl)
        {
            return new HistoricalTrendDataFileStorageHandler(this.FilePathFactory, this.Name, currentUrl, this.LanguageServer, this.trendServer);
        }

        protected override RemSampleExt[] OnSelectBufferedEntries(TrendSampleToStore[] bufferedValues, IEnumerable<IClause> dataFilter, RemStorage remStorage)
        {
            return bufferedValues.SelectRemStoredSamples(dataFilter).ToArray();
        }

        /// <summary>
        /// For each indexed trend, returns its index together with the latest sample before
        /// fromTime and the earliest sample after toTime, either of which may be null. A null
        /// fileName searches every indexed file.
        /// </summary>
        public async Task<(uint index, RemSample previousSample, RemSample nextSample)[]> GetSamplesOutsideIntervallAsync(
            string fileName, string[] trendNames,
            DateTime fromTime, DateTime toTime)
        {
            var sampleTuples = new ConcurrentDictionary<string, (RemSample beforeIntervall, RemSample afterIntervall)>();

            //Alle Zwischengespeicherten Samples holen
            foreach (var trendSample in await this.StorageBuffer.GetEntriesAsync().ConfigureAwait(false))
            {
                // Example: buffered samples at 09:00 and 09:30 with fromTime 10:00 first add
                // (09:00, null), then replace it because 09:30 is later. A sample exactly at
                // fromTime is skipped by the strict comparison.
                if (trendSample.SampleToStore.Timestamp < fromTime)
                    sampleTuples.AddOrUpdate(trendSample.SampleToStore.Trend.Name, n => (trendSample.SampleToStore.ToRemTrendSample(), null),
                        (n, s) => s.beforeIntervall == null || trendSample.SampleToStore.Timestamp > s.beforeIntervall.Timestamp ? (trendSample.SampleToStore.ToRemTrendSample(), s.afterIntervall) : s);

                // This mirrors the branch above: the earliest sample strictly after toTime wins
                // and beforeIntervall is kept.
                if (trendSample.SampleToStore.Timestamp > toTime)
                    sampleTuples.AddOrUpdate(trendSample.SampleToStore.Trend.Name, n => (null, trendSample.SampleToStore.ToRemTrendSample()),
                        (n, s) => s.afterIntervall == null || trendSample.SampleToStore.Timestamp < s.afterIntervall.Timestamp ? (s.beforeIntervall, trendSample.SampleToStore.ToRemTrendSample()) : s);
            }

            var trendNameIndexes = await this.trendServer.GetTrendDefinitionIndexesAsync(this.Name, trendNames).ConfigureAwait(false);

            // The lock is held while both the current file and the historical files are read.
            using (await this.HistoricalFilesLock.LockAsync().ConfigureAwait(false))
            {
                var file = await this.OnGetCurrentFileAsync().ConfigureAwait(false);

                // The current file is queried only when its Timestamp lies before toTime.
                if (file != null && file.Timestamp < toTime)
                {
                    foreach (var soi in await file.GetSamplesOutsideIntervallAsync(trendNames, fromTime, toTime).ConfigureAwait(false))
                    {
                        // Existing entries are merged through soi.UpdateIntervall, so the
                        // keep-or-replace rule for file results lives there.
                        sampleTuples.AddOrUpdate(soi.storeName, s => (soi.lastValue, soi.nextValue), (s, tuple) => soi.UpdateIntervall(tuple));
                    }
                }

                foreach (var indexFile in await this.OnGetFilesAsync(f => fileName == null || f.Name == fileName).ConfigureAwait(false))
                {
                    // Each file returned by the lookup is disposed as soon as its samples have
                    // been merged.
                    using (indexFile)
                    {
                        foreach (var soi in await indexFile.GetSamplesOutsideIntervallAsync(trendNames, fromTime, toTime).ConfigureAwait(false))
                        {
                            sampleTuples.AddOrUpdate(soi.storeName, s => (soi.lastValue, soi.nextValue), (s, tuple) => soi.UpdateIntervall(tuple));
                        }
                    }
                }
            }

            // Trends without an index are dropped; for example, if A and B were collected but only
            // A is indexed, one tuple is returned.
            return sampleTuples.Where(st => trendNameIndexes.ContainsKey(st.Key)).Select(st => (trendNameIndexes[st.Key], st.Value.beforeIntervall, st.Value.afterIntervall)).ToArray();
        }

        #region CustomSettings

        public Task<bool> DeleteEntryAsync(string contextName, string section, string entryName)
        {
            throw new NotImplementedException();
        }

        public Task<bool> DeleteSectionAsync(string contextName, string section)
        {
            throw new NotImplementedException();
        }

        public Task<RemArchiveConfigEntry[]> GetEntriesAsync(string contextName, string section)
        {
            throw new NotImplementedException();
        }

        public Task<string[]> GetSectionsAsync(string contextName)
        {
            throw new NotImplementedException();
        }

        public Task<bool> WriteEntryAsync(string contextName, string section, string entryName, object value)
        {
            throw new NotImplementedException();
        }

        public Task<object> ReadEntryAsync(string contextName, string section, string entryName, object defaultValue)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Buffer entry that wraps one trend sample; NoteText throws NotSupportedException, so code
    /// reading entry notes must not touch it for trend entries.
    /// </summary>
    public class TrendSampleToStore : IHistoricalFileEntry
    {
        public StorableTrendSample SampleToStore { get; set; }

        public string NoteText => throw new NotSupportedException();

        public int HistoricalId { get; set; }
    }
}
