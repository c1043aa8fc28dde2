/*
 * Produces a sine wave that swings between a settable minimum and maximum over a settable period
 * in milliseconds, and advances it each time Run is called. Paired get and set handlers expose the
 * wave value, both bounds, the period and an on flag. The bound setters and the on setter
 * recompute the shared midline (nullLine) and half-swing (minmaxDiff) that Run uses. Run measures
 * the time elapsed since startTime, turns it into a fraction of the period and stamps lastRun,
 * which every getter reports as its timestamp. While the flag is false, Run does nothing, so the
 * values and timestamps stay frozen.
 */
using System;
namespace SampleDriver.DynamicFunctions
{
    internal class Sinus : ISampleObject, IDynamicObject
    {  
        /// <summary>
        /// Holds the last computed wave value. While SinusOn is true, Run overwrites it on every
        /// step, so a value written through OnSetValue lasts only until the next step.
        /// </summary>
        private double SinusValue { get; set; }

        private double SinusMax { get; set; }

        private double SinusMin { get; set; }

        private uint SinusPeriod { get; set; }

        private bool SinusOn { get; set; }

        private DateTime lastRun;

        private DateTime startTime;

        /// <summary>
        /// Holds the time elapsed since startTime at the last Run. It is kept so that switching the
        /// wave back on can resume at the same phase.
        /// </summary>
        private TimeSpan diff;

        /// <summary>
        /// The midpoint of the bounds, Max - (Max - Min)/2. With the defaults of 1 and -1 it is 0.
        /// </summary>
        private double nullLine;

        private double angle;

        /// <summary>
        /// Half the distance between the bounds, which is the amplitude that Run multiplies the
        /// sine by. It is 1 with the defaults.
        /// </summary>
        private double minmaxDiff;

        public void OnGetResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.SinusValue;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetValue(object sender, ItemValueEventArgs args)
        {
            this.SinusValue = args.GetValue<double>();
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetSinusMaxResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.SinusMax;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetSinusMaxValue(object sender, ItemValueEventArgs args)
        {
            // A new maximum is accepted only if it is not below the current minimum; otherwise the
            // bounds stay unchanged and the write is reported as Good_LocalOverride. For example,
            // with a minimum of -1, a maximum of 3 gives a midline of 1 and an amplitude of 2, so
            // the wave runs from -1 to 3.
            if (this.SinusMin <= args.GetValue<double>())
            {
                this.SinusMax = args.GetValue<double>();
                args.Quality = RaldeRen.Driver.DataQualities.Good;
                this.nullLine = this.SinusMax - ((this.SinusMax - this.SinusMin)/2);
                this.minmaxDiff = (this.SinusMax - this.SinusMin)/2;

            }
            else
            {
                args.Quality = RaldeRen.Driver.DataQualities.Good_LocalOverride;
            }
            
            
        }
        public void OnGetSinusMinResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.SinusMin;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetSinusMinValue(object sender, ItemValueEventArgs args)
        {
            // Mirrors the maximum setter: a minimum above the current maximum is refused with
            // Good_LocalOverride and nothing is recomputed.
            if (this.SinusMax >= args.GetValue<double>())
            {
                this.SinusMin = args.GetValue<double>();
                args.Quality = RaldeRen.Driver.DataQualities.Good;
                this.nullLine = this.SinusMax - ((this.SinusMax - this.SinusMin)/2);
                this.minmaxDiff = (this.SinusMax - this.SinusMin)/2;

            }
            else
            {
                args.Quality = RaldeRen.Driver.DataQualities.Good_LocalOverride;
            }
            
        }
        public void OnGetSinusPeriodResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.SinusPeriod;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetSinusPeriodValue(object sender, ItemValueEventArgs args)
        {
            // Takes effect on the next Run. Elapsed time is not rescaled, so the phase jumps to
            // elapsed time divided by the new period.
            this.SinusPeriod = args.GetValue<uint>();
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetSinusOnResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.SinusOn;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetSinusOnValue(object sender, ItemValueEventArgs args)
        {
            this.SinusOn = args.GetValue<bool>();
            args.Quality = RaldeRen.Driver.DataQualities.Good;
            this.nullLine = this.SinusMax - ((this.SinusMax - this.SinusMin) / 2);
            this.minmaxDiff = (this.SinusMax - this.SinusMin) / 2;
            if (this.SinusOn)
            {
                // Backdates the start by the elapsed time last measured by Run, so the wave picks
                // up at the phase where it stopped instead of at zero.
                this.startTime = RaldeRen.Runtime.FastDateTime.Now - this.diff;
            }

        }

        internal Sinus() 
        {
            this.SinusMax = 1.0;
            this.SinusMin = -1.0;
            this.nullLine = this.SinusMax - ((this.SinusMax - this.SinusMin) / 2);
            this.minmaxDiff = (this.SinusMax - this.SinusMin) / 2;
            this.SinusPeriod = 60000;
            this.SinusOn = true;
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
        }

        public void Run(int updateRate)
        {
            // While the flag is off, diff is not recomputed, so it keeps the value that the on
            // setter needs in order to resume.
            if (this.SinusOn)
            {
                this.lastRun = RaldeRen.Runtime.FastDateTime.Now;
                this.diff = this.lastRun - this.startTime;
                // Once a full period has elapsed the start time moves on by one period, so elapsed time
                // never grows without bound. The cast truncates the milliseconds to whole units
                // before the comparison.
                if ((uint)this.diff.TotalMilliseconds >= this.SinusPeriod)
                {
                    // With a period of 60000 ms and 60250 ms elapsed, the angle is about 1.004
                    // cycles. Multiplied by 360 degrees and converted to radians, it gives the
                    // same sine as 0.004 cycles.
                    this.angle = (double)this.diff.TotalMilliseconds / (double)this.SinusPeriod;
                    this.SinusValue = this.nullLine + this.minmaxDiff * System.Math.Sin(angle * 360 * Math.PI / 180);
                    // Together with the next step, this sets startTime to lastRun minus (diff -
                    // period). In the 60250 ms example, the next Run measures from 250 ms into the
                    // new cycle.
                    this.startTime = this.lastRun;
                    // The part of the period already run past is carried into the new start, so
                    // the wave keeps its phase.
                    this.startTime = this.startTime.AddMilliseconds(this.SinusPeriod - diff.TotalMilliseconds);
                }
                else
                {
                    this.angle = (double)this.diff.TotalMilliseconds / (double)this.SinusPeriod;
                    // Below one period, for example 15000 of 60000 ms, the angle is 0.25 cycles,
                    // so the value is the midline plus the full amplitude, which is the maximum.
                    this.SinusValue = this.nullLine + this.minmaxDiff * System.Math.Sin(angle * 360 * Math.PI / 180);
                }

            }
        }

        /// <summary>
        /// Leaves all state unchanged.
        /// </summary>
        public void Stop()
        {
        }
    }
}
