/*
 * Buffers trend samples for storage and merges repeated "same value, new time" samples. For each
 * trend name it remembers the latest sample added since the last flush. When both that sample and
 * the incoming one carry SameYNewX, the remembered sample only gets the newer timestamp, and the
 * incoming one is not passed to the base buffer. All other samples are added normally and become
 * the new latest sample. Starting a flush clears this memory, so later samples start a fresh entry
 * instead of changing samples already taken for flushing.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.TrendServer;

namespace RaldeRen.Runtime.StorageHandler
{
    internal class TrendStorageBuffer : StorageBuffer<TrendSampleToStore>
    {
        protected override bool OnAddEntry(TrendSampleToStore entry, TaskCompletionSource<bool> entryWrittenCompletionSource)
        {
            // A merged sample never reaches the base buffer, and its completion source is not
            // handed to it.
            if (NeedsXUpdateOnly(entry.SampleToStore))
            {
                return false;
            }
            return base.OnAddEntry(entry, entryWrittenCompletionSource);
        }
        
        protected override bool OnTryGetEntriesToFlush(bool force, List<TaskCompletionSource<bool>> taskCompletionSources, out TrendSampleToStore[] entriesToFlush)
        {
            // Clearing happens before the base collects the entries, so no sample taken into this
            // flush is changed by later timestamp updates.
            latestSamples.Clear();
            return base.OnTryGetEntriesToFlush(force, taskCompletionSources, out entriesToFlush);
        }

        private bool NeedsXUpdateOnly(StorableTrendSample storableTrendSample)
        {
            // AddOrUpdate returns whatever value ends up stored for the trend.
            var oldLatestSample = latestSamples.AddOrUpdate(storableTrendSample.TrendName,
                                                            trendName => {
                                                                RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.TraceVerbose(TrendSystemTraceGroups.Recording, "NeedsXUpdateOnly, Add {0}, {1}, {2} ",
                                                                                         trendName, storableTrendSample.State, storableTrendSample.Value);
                                                                return storableTrendSample;
                                                            },
                                                            (trendName, sample) =>
                                                            {
                                                                if (storableTrendSample.State.HasFlag(RemSampleStates.SameYNewX) &&
                                                                    sample.State.HasFlag(RemSampleStates.SameYNewX))
                                                                {
                                                                    RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.TraceVerbose(TrendSystemTraceGroups.Recording, "NeedsXUpdateOnly, Update time {0}, {1}, {2}, {3} ",
                                                                                             trendName, storableTrendSample.State, sample.State, sample.Value);
                                                                    // The already buffered sample is changed in place,
                                                                    // so its stored timestamp moves forward without
                                                                    // adding a new entry.
                                                                    sample.UpdateTimestamp(storableTrendSample.Timestamp);
                                                                    return sample;
                                                                }
                                                                else
                                                                {
                                                                    RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.TraceVerbose(TrendSystemTraceGroups.Recording, "NeedsXUpdateOnly, Update sample {0}, {1}, {2}",
                                                                                             trendName, storableTrendSample.State, storableTrendSample.Value);
                                                                }
                                                                return storableTrendSample;
                                                            });
            // True only when the stored value is the earlier sample rather than the incoming one,
            // which means the incoming sample was merged.
            return !ReferenceEquals(storableTrendSample, oldLatestSample);
        }

        private readonly ConcurrentDictionary<string, StorableTrendSample> latestSamples = new ConcurrentDictionary<string, StorableTrendSample>();
    }
}
