/*
 * Generates a square wave that alternates between a high and a low integer level, holding each
 * level for a set number of milliseconds. Get and set handlers expose the output, both levels,
 * both durations and the enable flag. Run is the only place that advances the wave: it compares
 * the time since the current phase began with that phase's duration, and flips the phase once the
 * duration has elapsed. The set handlers change fields directly, so new levels or durations take
 * effect on the next Run.
 */
using System;
using RaldeRen.Runtime;
using RaldeRen.Driver;

namespace SampleDriver.DynamicFunctions
{
    class Rectangle : ISampleObject, IDynamicObject
    {
        #region Attributes

        internal int RectangleValue { get; set; }
        internal int RectangleMax { get; set; }
        internal int RectangleMin { get; set; }
        internal uint DurationHigh { get; set; }
        internal uint DurationLow { get; set; }
        internal bool RectangleOn { get; set; }

        /// <summary>
        /// True while the wave is in its high phase; together with startTime it forms the whole
        /// phase state.
        /// </summary>
        private bool high;
        private DateTime lastRun;

        /// <summary>
        /// Start of the current phase, first set at construction, so the first high phase is timed
        /// from creation, not from the first Run.
        /// </summary>
        private DateTime startTime;
        private TimeSpan timeDiff;

        #endregion

        #region Delegates

        public void OnGetResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = RectangleValue;
            args.Quality = DataQualities.Good;
        }

        public void OnSetValue(object sender, ItemValueEventArgs args)
        {
            this.RectangleValue = args.GetValue<int>();
            args.Quality = DataQualities.Good;
        }

        public void OnGetRectangleMaxResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = RectangleMax;
            args.Quality = DataQualities.Good;
        }

        public void OnSetRectangleMaxValue(object sender, ItemValueEventArgs args)
        {
            this.RectangleMax = args.GetValue<int>();
            args.Quality = DataQualities.Good;
        }
        public void OnGetRectangleMinResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = RectangleMin;
            args.Quality = DataQualities.Good;
        }

        public void OnSetRectangleMinValue(object sender, ItemValueEventArgs args)
        {
            this.RectangleMin = args.GetValue<int>();
            args.Quality = DataQualities.Good;
        }
        public void OnGetDurationHighResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = DurationHigh;
            args.Quality = DataQualities.Good;
        }

        public void OnSetDurationHighValue(object sender, ItemValueEventArgs args)
        {
            this.DurationHigh = args.GetValue<uint>();
            args.Quality = DataQualities.Good;
        }

        public void OnGetDurationLowResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = DurationLow;
            args.Quality = DataQualities.Good;
        }

        public void OnSetDurationLowValue(object sender, ItemValueEventArgs args)
        {
            this.DurationLow = args.GetValue<uint>();
            args.Quality = DataQualities.Good;
        }

        public void OnGetRectangleOnResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = RectangleOn;
            args.Quality = DataQualities.Good;
        }

        public void OnSetRectangleOnValue(object sender, ItemValueEventArgs args)
        {
            this.RectangleOn = args.GetValue<bool>();
            args.Quality = DataQualities.Good;
        }

        #endregion

        #region ISampleObject Members

        public Rectangle()
        {
            high = true;
            RectangleMax = 95;
            RectangleMin = 5;
            DurationHigh = 5000;
            DurationLow = 1000;
            RectangleOn = true;
            startTime = FastDateTime.Now;
        }

        public void Run(int updateRate)
        {
            // While disabled, neither the value nor startTime changes, so time spent disabled
            // counts toward the current phase once the wave is enabled again.
            if (RectangleOn)
            {
                lastRun = FastDateTime.Now;
                if (high)
                {
                    RectangleValue = RectangleMax;
                    timeDiff = lastRun - startTime;
                    // Phase lengths are checked only when Run is called, so a phase ends at the
                    // first Run after its duration. With the defaults and Runs 2000 ms apart, the
                    // high phase ends on the Run at 6000 ms, because 4000 is still below 5000.
                    if (timeDiff.TotalMilliseconds >= DurationHigh)
                    {
                        // The Run that ends the high phase already reports the low level.
                        RectangleValue = RectangleMin;
                        high = false;
                        startTime = lastRun;
                    }
                }
                else
                {
                    RectangleValue = RectangleMin;
                    timeDiff = lastRun - startTime;
                    if (timeDiff.TotalMilliseconds >= DurationLow)
                    {
                        RectangleValue = RectangleMin;
                        // The Run that ends the low phase still reports the low level; the high
                        // level appears from the following Run, where the high branch assigns it.
                        high = true;
                        startTime = lastRun;
                    }
                }
            }
        }

        public void Stop()
        {
        }

        #endregion
    }
}
