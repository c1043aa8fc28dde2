/*
 * Reduces raw trend samples for a historical query to a bounded set per trend and packages them as
 * a RemGetHistoricalTrendDataResult. TrendDataOptimizer groups incoming samples by TrendId and
 * routes each group to a per-trend LosslessCompression, which is created on first use in a
 * concurrent dictionary. Each LosslessCompression splits the requested time range into
 * sequenceCount equal buckets, and each bucket keeps at most four samples: first, last, minimum
 * and maximum. Samples before or after the range are tracked separately as the nearest neighbours
 * outside it. GetResult reads whatever the handlers have collected so far, so it belongs after all
 * AddRange and AddSamplesOutsideIntervall calls.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Comparer;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.TrendServer
{
    /// <summary>
    /// Class for optimizing data sets for several Trends for the GetHistoricalTrendData method
    /// with a lossless compression algorithm
    /// </summary>
    internal class TrendDataOptimizer
    {
        /// <summary>
        /// Indexed through IndexExtensions.IdToIndex(trendId) only to look up a trend name; a null
        /// entry yields a null name through the ?. operator.
        /// </summary>
        private readonly TrendCollection trendDefinitions;
        /// <summary>
        /// One handler per trend id; GetOrAdd makes repeated calls for the same id reuse that
        /// handler, so samples from several AddRange calls accumulate.
        /// </summary>
        private readonly ConcurrentDictionary<uint, LosslessCompression> losslessCompressionHandlers = new ConcurrentDictionary<uint, LosslessCompression>();
        /// <summary>
        /// Number of equal-width time buckets each handler divides the from–to range into.
        /// </summary>
        private readonly int sequenceCount;
        private readonly string archiveName;
        private readonly string fileName;
        private readonly DateTime timestampFrom;
        private readonly DateTime timestampTo;

        public TrendDataOptimizer(TrendCollection trendDefinitions, string archiveName, string fileName, DateTime timestampFrom, DateTime timestampTo, int sequenceCount)
        {
            this.trendDefinitions = trendDefinitions;
            this.archiveName = archiveName;
            this.fileName = fileName;
            this.timestampFrom = timestampFrom;
            this.timestampTo = timestampTo;
            this.sequenceCount = sequenceCount;
        }

        public void AddRange(IEnumerable<RemSampleExt> samples)
        {
            // Grouping hands each trend's samples to its handler in a single batch.
            foreach (var trendSampleGroup in samples.GroupBy(s => s.TrendId))
            {
                // The factory runs only for a trend id not seen before and resolves the trend name
                // at that point.
                var losslessCompressionHandler = losslessCompressionHandlers.GetOrAdd(trendSampleGroup.Key, tId => 
                    new LosslessCompression(
                        tId, trendDefinitions[IndexExtensions.IdToIndex(tId)]?.Name, 
                        Convert.ToDateTime(timestampFrom), 
                        Convert.ToDateTime(timestampTo), sequenceCount));
                losslessCompressionHandler.AddRange(trendSampleGroup);
            }
        }

        /// <summary>
        /// Each tuple carries a trend id and its nearest samples before and after the range; a
        /// trend with no in-range samples still gets a handler here and so still appears in the
        /// result.
        /// </summary>
        public void AddSamplesOutsideIntervall((uint id, RemSample before, RemSample after)[] outsideIntervalSamples)
        {
            foreach (var samplesOutsideIntrv in outsideIntervalSamples)
            {
                var losslessCompressionHandler = losslessCompressionHandlers.GetOrAdd(samplesOutsideIntrv.id, tId => 
                    new LosslessCompression(
                        tId, trendDefinitions[IndexExtensions.IdToIndex(tId)]?.Name, 
                        Convert.ToDateTime(timestampFrom), 
                        Convert.ToDateTime(timestampTo), sequenceCount));
                // This replaces the handler's before and after samples. Later AddRange calls
                // replace them again only with a sample closer to the range.
                losslessCompressionHandler.AddSamplesOutsideIntervall(samplesOutsideIntrv.before, samplesOutsideIntrv.after);
            }
        }

        /// <summary>
        /// Data holds one RemTrendData per handler, in the dictionary's enumeration order.
        /// </summary>
        public RemGetHistoricalTrendDataResult GetResult()
        {
            return new RemGetHistoricalTrendDataResult
            {
                Archive = archiveName,
                File = fileName,
                From = timestampFrom,
                To = timestampTo,
                Data = losslessCompressionHandlers.Select(x => x.Value.GetTrendData()).ToArray()
            };
        }

        /// <summary>
        /// Per-trend store that buckets in-range samples and remembers the neighbours outside the
        /// range.
        /// </summary>
        private class LosslessCompression
        {
            private readonly CompressedSequence[] compressedData;
            private readonly int sequenceCount;
            private readonly long sequenceSize;
            private readonly DateTime timestampFrom;
            private readonly DateTime timestampTo;
            private readonly uint trendId;
            private readonly string trendName;
            /// <summary>
            /// Latest sample seen before timestampFrom.
            /// </summary>
            private RemSample beforeInterval;
            /// <summary>
            /// Earliest sample seen after timestampTo.
            /// </summary>
            private RemSample afterInterval;
            /// <summary>
            /// Earliest sample seen across all AddRange calls, whether inside or outside the range.
            /// </summary>
            private RemSampleExt minTimeSample;

            public LosslessCompression(uint trendId, string trendName, DateTime timestampFrom, DateTime timestampTo, int sequenceCount)
            {
                this.trendId = trendId;
                this.trendName = trendName;
                // The range is held in UTC. Sample timestamps are compared with it and bucketed by
                // raw ticks, without any conversion.
                this.timestampFrom = timestampFrom.ToUniversalTime();
                this.timestampTo = timestampTo.ToUniversalTime();
                this.sequenceCount = sequenceCount;
                // Ticks per bucket, using integer division; for example, a one-hour range
                // (36,000,000,000 ticks) with sequenceCount 60 gives 600,000,000 ticks, one minute
                // per bucket. A sequenceCount of zero throws DivideByZeroException here.
                this.sequenceSize = (timestampTo - timestampFrom).Ticks / sequenceCount;
                // Buckets are created lazily on their first sample; buckets that stay null are
                // skipped when reading.
                this.compressedData = new CompressedSequence[sequenceCount];
            }

            #region Public Members

            public void AddRange(IEnumerable<RemSampleExt> samples)
            {
                // Materialises the input once, so the emptiness check and the loop do not
                // enumerate it twice.
                var trendSamples = samples as RemSampleExt[] ?? samples.ToArray();

                if (trendSamples.IsNullOrEmpty())
                {
                    TrendServer.TraceSource.TraceVerbose(TrendSystemTraceGroups.Optimization, "LossLessComporession.AddRange: trendSamples is null/empty");
                    return;
                }

                #region Trace output

                TrendServer.TraceSource.TraceVerbose(TrendSystemTraceGroups.Optimization, "LossLessComporession.AddRange: count={0}", trendSamples.Length);

                #endregion

                foreach (var trendSample in trendSamples)
                {
                    if (minTimeSample == null || (trendSample.Timestamp < minTimeSample.Timestamp))
                    {
                        minTimeSample = trendSample;
                    }

                    // A timestamp equal to timestampFrom or timestampTo falls through to the
                    // bucketing branch.
                    if (trendSample.Timestamp < timestampFrom)
                    {
                        // Keeps the latest of the samples before the range.
                        if (beforeInterval == null || (beforeInterval.Timestamp < trendSample.Timestamp))
                        {
                            beforeInterval = trendSample;
                        }
                    }
                    else if (trendSample.Timestamp > timestampTo)
                    {
                        // Keeps the earliest of the samples after the range.
                        if (afterInterval == null || (afterInterval.Timestamp > trendSample.Timestamp))
                        {
                            afterInterval = trendSample;
                        }
                    }
                    else
                    {
                        // With one-minute buckets, a sample 90 seconds after timestampFrom gives
                        // 900,000,000 / 600,000,000 = 1, the second bucket. The bounds check keeps
                        // the index inside compressedData.
                        var sequenceIndex = (trendSample.Timestamp.Ticks - this.timestampFrom.Ticks) / sequenceSize;
                        if (sequenceIndex >= 0 && sequenceIndex < sequenceCount)
                        {
                            var trendSamplesSequence = compressedData[sequenceIndex] ?? (compressedData[sequenceIndex] = new CompressedSequence());
                            trendSamplesSequence.Add(trendSample);
                        }
                    }
                }
            }

            /// <summary>
            /// Yields the leading sample, then every bucket in index (time) order, then the
            /// trailing sample.
            /// </summary>
            private IEnumerable<RemSample> GetCompressedSamples()
            {
                #region Trace output

                TrendServer.TraceSource.TraceVerbose(TrendSystemTraceGroups.Optimization, "LossLessComporession.GetCompressedSamples: from={0}, to={1}", timestampFrom, timestampTo);

                #endregion

                // A sample whose Timestamp is DateTime.MinValue counts as absent. The
                // OutsideInterval flag is ORed into the stored object itself, so calling this
                // again leaves the state unchanged.
                if (beforeInterval?.Value != null && beforeInterval.Timestamp != DateTime.MinValue)
                {
                    beforeInterval.State = beforeInterval.State | RemSampleStates.OutsideInterval;

                    #region Trace output

                    TrendServer.TraceSource.TraceVerbose(TrendSystemTraceGroups.Optimization, "LossLessComporession.GetCompressedSamples -> beforeInterval: TrendName={0}, Timestamp={1}, State={2}, Value={3}", trendName, beforeInterval.Timestamp, beforeInterval.State, beforeInterval.Value);

                    #endregion

                    yield return (beforeInterval);
                }
                else if (minTimeSample?.Value != null && minTimeSample.Timestamp != DateTime.MinValue && minTimeSample.State.HasFlag(RemSampleStates.SameYNewX))
                {

                    #region Trace output

                    TrendServer.TraceSource.TraceVerbose(TrendSystemTraceGroups.Optimization, "LossLessComporession.GetCompressedSamples -> minSample: TrendName={0}, Timestamp={1}, State={2}, Value={3}", trendName, minTimeSample.Timestamp, minTimeSample.State, minTimeSample.Value);

                    #endregion

                    // When there is no usable before-sample but the earliest sample carries
                    // SameYNewX, a new sample is placed at timestampFrom with that sample's value
                    // and quality, marked OutsideInterval.
                    yield return new RemSampleExt
                    {
                        Timestamp = timestampFrom,
                        State = minTimeSample.State | RemSampleStates.OutsideInterval,
                        Value = minTimeSample.Value,
                        DataQuality = minTimeSample.DataQuality,
                        TrendId = minTimeSample.TrendId
                    };
                }
                // SelectMany walks the non-null buckets in order, and each bucket enumerates its
                // own representatives.
                foreach (var sample in compressedData.Where(compressedSequence => compressedSequence != null).SelectMany(d => d))
                {

                    #region Trace output

                    TrendServer.TraceSource.TraceVerbose(TrendSystemTraceGroups.Optimization, "LossLessComporession.GetCompressedSamples -> sequence: TrendName={0}, Timestamp={1}, State={2}, Value={3}", trendName, sample.Timestamp, sample.State, sample.Value);

                    #endregion
                    yield return sample;

                }

                if (afterInterval?.Value != null && afterInterval.Timestamp != DateTime.MinValue)
                {
                    afterInterval.State = afterInterval.State | RemSampleStates.OutsideInterval;

                    #region Trace output

                    TrendServer.TraceSource.TraceVerbose(TrendSystemTraceGroups.Optimization, "LossLessComporession.GetCompressedSamples -> afterInterval: TrendName={0}, Timestamp={1}, State={2}, Value={3}", trendName, afterInterval.Timestamp, afterInterval.State, afterInterval.Value);

                    #endregion

                    yield return (afterInterval);
                }
            }

            /// <summary>
            /// GetCompressedSamples is lazy, so ToArray runs it exactly once and fixes the output.
            /// </summary>
            public RemTrendData GetTrendData()
            {
                return new RemTrendData
                {
                    Id = trendId,
                    Name = trendName,
                    Samples = GetCompressedSamples().ToArray()
                };
            }

            /// <summary>
            /// Replaces both neighbours unconditionally; passing null clears one.
            /// </summary>
            public void AddSamplesOutsideIntervall(RemSample lagSample, RemSample ledSample)
            {
                beforeInterval = lagSample;
                afterInterval = ledSample;
            }
            #endregion
            /// <summary>
            /// Keeps up to four representatives of one bucket. Example with times t1&lt;t2&lt;t3
            /// and values 5, 3, 8: t1 becomes first; 3 is at most first's value 5, so t2 becomes
            /// min; 8 is above min and at least first's value, so t3 becomes max; last stays null.
            /// </summary>
            private class CompressedSequence : IEnumerable<RemSample>
            {
                private RemSampleExt first;
                private RemSampleExt last;
                private RemSampleExt max;
                private RemSampleExt min;
                /// <summary>
                /// Set once any added sample has StartedRecording. On output it survives only on
                /// the first sample.
                /// </summary>
                private bool startedRecording;

                public void Add(RemSampleExt remTrendSample)
                {
                    // The OR keeps the flag set once any sample has it.
                    this.startedRecording |= remTrendSample.State.HasFlag(RemSampleStates.StartedRecording);

                    if (first == null)
                    {
                        this.first = remTrendSample;
                    }
                    else
                    {
                        // An earlier sample takes the first slot, and the displaced one continues
                        // through the checks below as the candidate.
                        if (this.first.Timestamp > remTrendSample.Timestamp)
                        {
                            RemSampleExt swap = this.first;
                            this.first = remTrendSample;
                            remTrendSample = swap;
                        }

                        // This check applies only once last is already set, and it moves a later
                        // sample into last the same way.
                        if (this.last != null && this.last.Timestamp < remTrendSample.Timestamp)
                        {
                            RemSampleExt swap = this.last;
                            this.last = remTrendSample;
                            remTrendSample = swap;
                        }

                        // Values are ordered with AlphanumericComparer, using first's value while
                        // min or max is still unset. A candidate that is not a new min, is not a
                        // new max, and cannot fill an empty last is discarded.
                        if (AlphanumericComparer.Default.Compare(this.min?.Value ?? this.first.Value, remTrendSample.Value) >= 0)
                        {
                            this.min = remTrendSample;
                        }
                        else if (AlphanumericComparer.Default.Compare(remTrendSample.Value, this.max?.Value ?? this.first.Value) >= 0)
                        {
                            this.max = remTrendSample;
                        }
                        else if (this.last == null)
                        {
                            this.last = remTrendSample;
                        }
                    }
                }

                /// <summary>
                /// Emits first, then min and max in time order, then last, each as a new RemSample.
                /// </summary>
                public IEnumerator<RemSample> GetEnumerator()
                {
                    if (first != null)
                    {
                        yield return first.CloneSample(this.startedRecording);
                    }

                    if (this.max != null && this.min != null)
                    {
                        // When min and max have equal timestamps, max is emitted first.
                        if (this.min.Timestamp < this.max.Timestamp)
                        {
                            yield return this.min.CloneSample();
                            yield return this.max.CloneSample();
                        }
                        else
                        {
                            yield return this.max.CloneSample();
                            yield return this.min.CloneSample();
                        }
                    }
                    else
                    {
                        if (this.min != null)
                        {
                            yield return this.min.CloneSample();
                        }
                        if (this.max != null)
                        {
                            yield return this.max.CloneSample();
                        }
                    }

                    if (this.last != null)
                    {
                        yield return (this.last.CloneSample());
                    }
                }

                IEnumerator IEnumerable.GetEnumerator()
                {
                    return this.GetEnumerator();
                }
            }
        }

    }

    /// <summary>
    /// Extensions concerning <see cref="RemSampleExt"/>.
    /// </summary>
    internal static class RemTrendSampleExtExtensions
    {
        /// <summary>
        /// StartedRecording on the copy depends only on the argument: true sets the flag and false
        /// clears it, whatever the source state.
        /// </summary>
        public static RemSample CloneSample(this RemSampleExt remTrend, bool startedRecording = false)
        {
            return remTrend.CloneSample(result =>
            {
                if (startedRecording)
                {
                    result.State |= RemSampleStates.StartedRecording;
                }
                else
                {
                    result.State &= ~RemSampleStates.StartedRecording;
                }
            });
        }

        /// <summary>
        /// A null source returns null. TrendId is not copied, and modifyState runs on the copy
        /// before it is returned.
        /// </summary>
        public static RemSample CloneSample(this RemSampleExt remTrend, Action<RemSample> modifyState)
        {
            if (remTrend == null)
            {
                return null;
            }
            var result = new RemSample
            {
                DataQuality = remTrend.DataQuality,
                Value = remTrend.Value,
                State = remTrend.State,
                Timestamp = remTrend.Timestamp,
            };

            modifyState?.Invoke(result);

            return result;
        }
    }

}
