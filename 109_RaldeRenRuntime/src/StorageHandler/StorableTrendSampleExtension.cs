/*
 * Helpers for moving trend samples between the storage buffer and trend server formats.
 * UpdateIntervall narrows a pair of bounding samples. The GetTrendDefinitionIndexesAsync overloads
 * ask the trend server for the ids of named trends. ToFlatTrendSamples uses those ids to turn
 * stored trend entries into flat RemSampleExt records. SelectRemStoredSamples filters buffered
 * samples with where clauses over TrendSampleColumns, and ToRemSampleExt converts each match. Both
 * filtering and flattening are lazy iterators, so their work runs only as the result is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.TrendServer;

namespace RaldeRen.Runtime.StorageHandler
{
    internal static class StorableTrendSampleExtension
    {
        /// <summary>
        /// Keeps the latest lower bound and the earliest upper bound. Each new bound replaces the
        /// old one when the old one is null or lies further out. For example, old (t10, t50) and
        /// new (t20, t60) give (t20, t50). The trend name does not take part.
        /// </summary>
        public static (RemSample, RemSample) UpdateIntervall(this (string TrendName, RemSample, RemSample) newSamples,
                                                             (RemSample, RemSample) oldSamples)
        {
            if (newSamples.Item2 != null && (oldSamples.Item1 == null || newSamples.Item2.Timestamp > oldSamples.Item1.Timestamp))
            {
                if (newSamples.Item3 != null && (oldSamples.Item2 == null || newSamples.Item3.Timestamp < oldSamples.Item2.Timestamp))
                {
                    return (newSamples.Item2, newSamples.Item3);
                }
                else
                {
                    return (newSamples.Item2, oldSamples.Item2);
                }
            }
            else if (newSamples.Item3 != null && (oldSamples.Item2 == null || newSamples.Item3.Timestamp < oldSamples.Item2.Timestamp))
            {
                return (oldSamples.Item1, newSamples.Item3);
            }
            else
            {
                return oldSamples;
            }
        }

        public static Task<IDictionary<string, uint>> GetTrendDefinitionIndexesAsync(this ITrendServer trendServer, string archiveName,
                                                                                     RemStoredTrendDefinition[] trendDefs)
        {
            // Projects the stored definitions to their names and delegates to the name-based
            // overload.
            return GetTrendDefinitionIndexesAsync(trendServer, archiveName,
                                                  trendDefs.Select(t => t.Name).ToArray());
        }

        public static async Task<IDictionary<string, uint>> GetTrendDefinitionIndexesAsync(this ITrendServer trendServer, string archiveName,
                                                                                           string[] trendNames)
        {
            // Each returned definition becomes a name-to-id entry. ToDictionary throws if the
            // server returns the same name twice.
            var dictIds = (await trendServer.GetTrendDefinitionsAsync(archiveName, trendNames).ConfigureAwait(false)).ToDictionary(td => td.Name,
                                                                                                                                   td => (uint)td.Id);
            return dictIds;
        }

        public static IEnumerable<RemSampleExt> ToFlatTrendSamples(this RemStoredTrendEntries storedTrendData,
                                                                   IDictionary<string, uint> trendNameIds)
        {
            // Stored definitions are indexed by their stored id. Each one carries the trend server
            // id matched by name, or 0 when the name is not in trendNameIds.
            var storedTrendDefinitions =
                new IndexDictionary<(RemStoredTrendDefinition TrendDef, uint TrendId, RemSampleExt TrendSample)>(td => td.TrendDef.Id,
                                                                                                                 storedTrendData.TrendDefinitions.Select(td =>
                                                                                                                 {
                                                                                                                     return (TrendDef: td, TrendId: trendNameIds.TryGetValue(td.Name, out var trendId)
                                                                                                                                       ? trendId : 0U,
                                                                                                                             TrendSample: (RemSampleExt)null);
                                                                                                                 }));
            foreach (var sample in storedTrendData.Samples)
            {
                // Samples whose definition id is unknown are skipped silently.
                if (storedTrendDefinitions.TryGetValue(sample.TrendDefinitionId, out var storedTrendDefinition))
                {
                    storedTrendDefinition.TrendSample = new RemSampleExt
                    {
                        State = sample.State,
                        DataQuality = (ushort)DataQuality.Good,
                        TrendId = storedTrendDefinition.TrendId,
                        Timestamp = sample.Timestamp,
                        Value = sample.Value
                    };
                    // The tuple is a value type, so the updated copy must be written back for the
                    // index to hold the latest sample.
                    storedTrendDefinitions[sample.TrendDefinitionId] = storedTrendDefinition;
                    yield return storedTrendDefinition.TrendSample;
                }
            }
        }

        public static IEnumerable<RemSampleExt> SelectRemStoredSamples(this IEnumerable<TrendSampleToStore> trendSamplesToStore,
                                                                       IEnumerable<IClause> clauses)
        {
            var executableClauses = clauses.ToExecutableClauses<TrendSampleColumns>().ToArray();
            // Timestamp filter values given as DateTimeOffset are converted to UTC before
            // comparison.
            executableClauses.FormatQueryValues<TrendSampleColumns>((filterCol, value) =>
            {
                if (filterCol == TrendSampleColumns.Timestamp && value is DateTimeOffset dateTimeOffset)
                    return dateTimeOffset.ToUniversalTime();
                return value;
            });

            foreach (var trendSample in trendSamplesToStore)
            {
                // A sample is yielded only when all executable clauses accept it. Column values
                // come from GetColumnValue.
                if (executableClauses.ExecuteClauses(whereClause => trendSample.SampleToStore.GetColumnValue(whereClause)))
                {
                    yield return trendSample.ToRemSampleExt();
                }
            }
        }

        internal static RemSampleExt ToRemSampleExt(this TrendSampleToStore entryToStore)
        {
            var trendSampleToStore = entryToStore.SampleToStore;
            // Buffered samples are always reported with Good data quality and the id of their
            // trend.
            return new RemSampleExt
            {
                State = trendSampleToStore.State,
                DataQuality = (ushort)DataQuality.Good,
                TrendId = trendSampleToStore.Trend.Id,
                Timestamp = trendSampleToStore.Timestamp,
                Value = trendSampleToStore.Value
            };
        }

        private static object GetColumnValue(this RaldeRen.Runtime.TrendServer.StorableTrendSample storableTrendSample,
                                             IWhereClause whereClause)
        {
            var filterCol = whereClause.ToExecutable<TrendSampleColumns>().Field;
            switch (filterCol)
            {
                case TrendSampleColumns.Trend: return storableTrendSample.TrendName;
                case TrendSampleColumns.Timestamp: return storableTrendSample.Timestamp;
                case TrendSampleColumns.State: return storableTrendSample.State;
                // Columns other than trend, timestamp and state yield null for the clause to
                // compare against.
                default: return null;
            }
        }
    }
}
