/*
 * Wraps one recorded sample of a trend, keeps its value's double bit pattern, and locks reads and
 * writes of its timestamp.
 */
using System;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.TrendServer
{
    public class StorableTrendSample
    {
        private readonly RemSample trendSample;
        /// <summary>
        /// Guards the timestamp, which UpdateTimestamp can change while Timestamp or GetSampleData
        /// reads it.
        /// </summary>
        private readonly object sampleLock = new object();

        internal StorableTrendSample(RemSample sample, TrendObject trend)
        {
            this.trendSample = sample;
            this.Trend = trend;
            this.Int64BitsValue = BitConverter.DoubleToInt64Bits(Convert.ToDouble(sample.Value));
        }

        public RemSampleStates State => trendSample.State;

        /// <summary>
        /// Read through the lock, so callers never see a timestamp half-way through
        /// UpdateTimestamp.
        /// </summary>
        public DateTime Timestamp => GetSampleData(t => t.Timestamp);
        public string TrendName => Trend.Name;

        public object Value => trendSample.Value;

        public long Int64BitsValue { get; }

        internal TrendObject Trend { get; }

        internal T GetSampleData<T>(Func<RemSample, T> func)
        {
            lock (sampleLock)
            {
                return func(trendSample);
            }
        }

        internal void UpdateTimestamp(DateTime newTimestamp)
        {
            lock (sampleLock)
            {
                trendSample.Timestamp = newTimestamp;
            }
        }

        public string LocalizedTrendText { get; set; }

        public string TypeName => trendSample.Value?.GetType().FullName ?? string.Empty;

        public int DataQuality => trendSample.DataQuality;
    }
}
