/*
 * Produces a pseudo-random integer between the configured bounds each time Run is called while
 * enabled. Paired get and set handlers expose the value, both bounds and the enable flag. The get
 * handlers stamp their results with the time of the last generating Run. The set handlers
 * overwrite the fields directly, so a written value lasts only until the next enabled Run replaces
 * it.
 */
using System;
using RaldeRen.Runtime;
using RaldeRen.Driver;

namespace SampleDriver.DynamicFunctions
{
    class RandomObject : ISampleObject, IDynamicObject
    {
        #region Attributes

        internal int RandomObjectValue { get; set; }
        internal int RandomObjectMax { get; set; }
        internal int RandomObjectMin { get; set; }
        internal bool RandomObjectOn { get; set; }
        /// <summary>
        /// Assigned only inside Run, so until the first enabled Run every get handler reports
        /// default(DateTime) as the time stamp.
        /// </summary>
        private DateTime lastRun;
        #endregion

        #region Delegates

        public void OnGetResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = RandomObjectValue;
            args.Quality = DataQualities.Good;
        }

        public void OnSetValue(object sender, ItemValueEventArgs args)
        {
            this.RandomObjectValue = args.GetValue<int>();
            args.Quality = DataQualities.Good;
        }

        public void OnGetRandomObjectMaxResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = RandomObjectMax;
            args.Quality = DataQualities.Good;
        }

        public void OnSetRandomObjectMaxValue(object sender, ItemValueEventArgs args)
        {
            this.RandomObjectMax = args.GetValue<int>();
            args.Quality = DataQualities.Good;
        }
        public void OnGetRandomObjectMinResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = RandomObjectMin;
            args.Quality = DataQualities.Good;
        }

        public void OnSetRandomObjectMinValue(object sender, ItemValueEventArgs args)
        {
            this.RandomObjectMin = args.GetValue<int>();
            args.Quality = DataQualities.Good;
        }
        public void OnGetRandomObjectOnResult(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = lastRun;
            args.ItemValue = RandomObjectOn;
            args.Quality = DataQualities.Good;
        }

        public void OnSetRandomObjectOnValue(object sender, ItemValueEventArgs args)
        {
            this.RandomObjectOn = args.GetValue<bool>();
            args.Quality = DataQualities.Good;
        }

        #endregion

        #region ISampleObject Members

        public RandomObject()
        {
             RandomObjectMax = 1000;
             RandomObjectMin = -1000;
             // Enabled by default, so a new instance starts producing values on its first Run.
             RandomObjectOn = true;  
        }

        public void Run(int updateRate)
        {
            if (RandomObjectOn)
            {
                // Random.Next excludes its upper argument, so with the defaults the value falls in
                // -1000..999; when both bounds are equal Next returns that bound.
                if (RandomObjectMax >= RandomObjectMin)
                {
                    lastRun = FastDateTime.Now;
                    Random random = new Random();
                    RandomObjectValue = random.Next(RandomObjectMin, RandomObjectMax);
                }
                else
                {
                    // Bounds entered in reverse order are swapped rather than rejected: Max 10 and
                    // Min 20 yield values in 10..19.
                    lastRun = FastDateTime.Now;
                    Random random = new Random();
                    RandomObjectValue = random.Next(RandomObjectMax, RandomObjectMin);
                }
            }        
        }

        public void Stop()
        {
        }

        #endregion
    }
}
