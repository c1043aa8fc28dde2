/*
 * Produces a ramp that climbs from a minimum to a maximum in steps of one size and falls back in
 * steps of another, one step per Run while enabled. Get and set handlers expose the output, both
 * bounds, both step sizes and the enable flag. The bound setters check each new bound against the
 * other, so these handlers keep Min at or below Max. The value itself can be written freely, and
 * Run continues from it in the current direction.
 */
using System;
using RaldeRen.Runtime;
using RaldeRen.Driver;

namespace SampleDriver.DynamicFunctions
{
    class Sawtooth : ISampleObject, IDynamicObject
    {
        #region Attributes

        internal int SawtoothValue { get; set; }
        internal int SawtoothMax { get; set; }
        internal int SawtoothMin { get; set; }
        internal uint SawtoothInc { get; set; }
        internal uint SawtoothDec { get; set; }
        internal bool SawtoothOn { get; set; }
        
        /// <summary>
        /// Current direction; Run flips it on the step after a bound has been reached or crossed.
        /// </summary>
        private bool Up;
        private DateTime lastRun;

        #endregion

        #region Delegates

        public void OnGetResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = SawtoothValue;
            args.Quality = DataQualities.Good;
        }

        public void OnSetValue(object sender, ItemValueEventArgs args)
        {
            this.SawtoothValue = args.GetValue<int>();
            args.Quality = DataQualities.Good;
        }

        public void OnGetSawtoothMaxResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = SawtoothMax;
            args.Quality = DataQualities.Good;
        }

        public void OnSetSawtoothMaxValue(object sender, ItemValueEventArgs args)
        {
            // A new Max below the current Min is refused with Invalid quality and leaves Max
            // unchanged; a Max equal to Min is accepted.
            if (SawtoothMin <= args.GetValue<int>())
            {
                this.SawtoothMax = args.GetValue<int>();
                args.Quality = DataQualities.Good;
            }
            else
                args.Quality = DataQualities.Invalid;
        }
        public void OnGetSawtoothMinResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = SawtoothMin;
            args.Quality = DataQualities.Good;
        }

        public void OnSetSawtoothMinValue(object sender, ItemValueEventArgs args)
        {
            // Mirrors the Max check: a new Min above the current Max is refused with Invalid
            // quality.
            if (SawtoothMax >= args.GetValue<int>())
            {
                this.SawtoothMin = args.GetValue<int>();
                args.Quality = DataQualities.Good;
            }
            else
                args.Quality = DataQualities.Invalid;
        }
        public void OnGetSawtoothIncResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = SawtoothInc;
            args.Quality = DataQualities.Good;
        }

        public void OnSetSawtoothIncValue(object sender, ItemValueEventArgs args)
        {
            this.SawtoothInc = args.GetValue<uint>();
            args.Quality = DataQualities.Good;
        }
        public void OnGetSawtoothDecResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = SawtoothDec;
            args.Quality = DataQualities.Good;
        }

        public void OnSetSawtoothDecValue(object sender, ItemValueEventArgs args)
        {
            this.SawtoothDec = args.GetValue<uint>();
            args.Quality = DataQualities.Good;
        }
        public void OnGetSawtoothOnResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = SawtoothOn;
            args.Quality = DataQualities.Good;
        }

        public void OnSetSawtoothOnValue(object sender, ItemValueEventArgs args)
        {
            this.SawtoothOn = args.GetValue<bool>();
            args.Quality = DataQualities.Good;
        }

        #endregion

        #region ISampleObject Members

        internal Sawtooth()
        {
            Up = true;
            SawtoothMin = 0;
            SawtoothMax = 95;
            SawtoothInc = 1;
            SawtoothDec = 5;
            SawtoothOn = true;
            // With these defaults the output climbs 0, 1, ..., 95 over 95 Runs and spends one Run
            // at 95 turning. It then falls 90, 85, ..., 0 over 19 Runs and spends one Run at 0
            // turning.
            SawtoothValue = SawtoothMin;

        }
        public void Run(int updateRate)
        {
            if (SawtoothOn)
            {
                lastRun = FastDateTime.Now;
                if (Up)
                {
                    // The >= test also ends the climb when a step overshoots. With Inc 10 and Max
                    // 95 the value goes ..., 90, 100 and then turns, so the output can exceed Max
                    // by less than Inc.
                    if (SawtoothValue >= SawtoothMax)
                    {
                        // The turning Run leaves the value as it is, so a bound that is hit is
                        // reported on two consecutive Runs.
                        Up = false;
                    }
                    else
                    {
                        this.SawtoothValue += (int)SawtoothInc;
                    }

                }
                else
                {
                    // Likewise, a falling step can undershoot Min by less than Dec before the ramp
                    // turns upward.
                    if (SawtoothValue <= SawtoothMin)
                    {
                        Up = true;
                    }
                    else
                    {
                        SawtoothValue -= (int)SawtoothDec;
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
