/*
 * Simulates a block of twenty items. Ten doubles creep upward by a random step below 1 on each Run
 * and drop to 0 once they pass their own ceiling, and ten booleans flip on each Run. Each member
 * has a get handler that reports its value with Good quality, and a set handler that stores a
 * written value for Run to continue from. The odd-numbered booleans start true and the even ones
 * false, so neighbouring flags stay opposite unless a write changes one of them.
 */
using System;

namespace SampleDriver.DynamicFunctions
{
    internal class Structure20 : ISampleObject, IDynamicObject
    {
        /// <summary>
        /// Member1 to Member9 start at 11 times their number and Member10 at 111, all below the
        /// ceilings of 111 to 1111 that Run checks.
        /// </summary>
        private double Member1 { get; set; }

        private double Member2 { get; set; }

        private double Member3 { get; set; }

        private double Member4 { get; set; }

        private double Member5 { get; set; }

        private double Member6 { get; set; }

        private double Member7 { get; set; }

        private double Member8 { get; set; }

        private double Member9 { get; set; }

        private double Member10 { get; set; }

        /// <summary>
        /// Member11 to Member20 are all inverted together on every Run.
        /// </summary>
        private Boolean Member11 { get; set; }

        private Boolean Member12 { get; set; }

        private Boolean Member13 { get; set; }

        private Boolean Member14 { get; set; }

        private Boolean Member15 { get; set; }

        private Boolean Member16 { get; set; }

        private Boolean Member17 { get; set; }

        private Boolean Member18 { get; set; }

        private Boolean Member19 { get; set; }

        private Boolean Member20 { get; set; }

        /// <summary>
        /// One generator is shared by all ten doubles, and each Run draws ten values from it in
        /// member order.
        /// </summary>
        Random random = new Random();

        /// <summary>
        /// Set at the end of each Run. Before the first Run it holds default(DateTime), and that is
        /// what the getters report.
        /// </summary>
        private DateTime lastRun;

        private DateTime startTime;

        /// <summary>
        /// Members 12, 14, 16, 18 and 20 keep their default of false.
        /// </summary>
        public Structure20()
        {
            this.Member1 = 11.0;
            this.Member2 = 22.0;
            this.Member3 = 33.0;
            this.Member4 = 44.0;
            this.Member5 = 55.0;
            this.Member6 = 66.0;
            this.Member7 = 77.0;
            this.Member8 = 88.0;
            this.Member9 = 99.0;
            this.Member10 = 111.0;
            this.Member11 = true; ;
            this.Member13 = true; ;
            this.Member15 = true; ;
            this.Member17 = true; ;
            this.Member19 = true;
        }

        /// <summary>
        /// The object-wide handlers leave args untouched; each member is served by its own pair of
        /// handlers instead.
        /// </summary>
        public void OnGetResult(object sender, ItemResultEventArgs args)
        {
        }
        public void OnSetValue(object sender, ItemValueEventArgs args)
        {
        }
        /// <summary>
        /// Every getter reports lastRun as its timestamp, which Run sets to the time of its
        /// latest step.
        /// </summary>
        public void OnGetMember1Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member1;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember1Value(object sender, ItemValueEventArgs args)
        {
            // A written value becomes the new base for Run. Writing 500 makes the next Run see 500
            // > 111 and reset Member1 to 0, while writing 50 lets it keep climbing from 50.
            this.Member1 = args.GetValue<double>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember2Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member2;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember2Value(object sender, ItemValueEventArgs args)
        {
            // Member2 keeps climbing until it passes 222, then restarts from 0.
            this.Member2 = args.GetValue<double>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember3Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member3;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember3Value(object sender, ItemValueEventArgs args)
        {
            // Member3 wraps after passing 333. Writing a value above 333 therefore shows as 0
            // after one step.
            this.Member3 = args.GetValue<double>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember4Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member4;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember4Value(object sender, ItemValueEventArgs args)
        {
            // A negative write is not refused. Run keeps adding to it until it passes 444, which
            // can take close to a thousand steps from -50.
            this.Member4 = args.GetValue<double>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember5Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member5;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember5Value(object sender, ItemValueEventArgs args)
        {
            // Member5 wraps once it passes 555.
            this.Member5 = args.GetValue<double>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember6Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member6;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember6Value(object sender, ItemValueEventArgs args)
        {
            // Member6 wraps once it passes 666.
            this.Member6 = args.GetValue<double>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember7Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member7;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember7Value(object sender, ItemValueEventArgs args)
        {
            // Member7 wraps once it passes 777.
            this.Member7 = args.GetValue<double>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember8Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member8;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember8Value(object sender, ItemValueEventArgs args)
        {
            // Member8 wraps once it passes 888.
            this.Member8 = args.GetValue<double>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember9Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member9;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember9Value(object sender, ItemValueEventArgs args)
        {
            // Member9 wraps once it passes 999.
            this.Member9 = args.GetValue<double>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember10Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member10;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember10Value(object sender, ItemValueEventArgs args)
        {
            // Member10 has the largest ceiling, 1111. Starting from 111, it needs about 2000 steps
            // at the average step of 0.5 to reach that ceiling.
            this.Member10 = args.GetValue<double>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember11Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member11;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember11Value(object sender, ItemValueEventArgs args)
        {
            // A written flag is inverted on the next Run, so a reader polling after that step sees
            // the opposite of what was written.
            this.Member11 = args.GetValue<Boolean>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember12Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member12;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember12Value(object sender, ItemValueEventArgs args)
        {
            // Writing Member12 the same as Member11 puts the pair in step, and from then on they
            // flip together instead of opposite to each other.
            this.Member12 = args.GetValue<Boolean>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember13Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member13;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember13Value(object sender, ItemValueEventArgs args)
        {
            // Member13 starts true, so it reads false after the first Run and true after the
            // second.
            this.Member13 = args.GetValue<Boolean>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember14Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member14;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember14Value(object sender, ItemValueEventArgs args)
        {
            // Writing Member14 to match Member13 makes the two flip together from then on.
            this.Member14 = args.GetValue<Boolean>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember15Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member15;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember15Value(object sender, ItemValueEventArgs args)
        {
            // Member15 follows the same toggling rule: the value written here shows only until the
            // next Run inverts it.
            this.Member15 = args.GetValue<Boolean>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember16Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member16;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember16Value(object sender, ItemValueEventArgs args)
        {
            // Member16 starts false, so it reads true after the first Run.
            this.Member16 = args.GetValue<Boolean>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember17Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member17;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember17Value(object sender, ItemValueEventArgs args)
        {
            // Member17 starts true, so it alternates opposite to Member16 and Member18 unless a
            // write changes one of them.
            this.Member17 = args.GetValue<Boolean>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember18Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member18;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember18Value(object sender, ItemValueEventArgs args)
        {
            // Member18 starts false, so its reads alternate true, false and so on from the first
            // Run.
            this.Member18 = args.GetValue<Boolean>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember19Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member19;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember19Value(object sender, ItemValueEventArgs args)
        {
            // Member19 starts true, so after an even number of Runs it reads true again.
            this.Member19 = args.GetValue<Boolean>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnGetMember20Result(object sender, ItemResultEventArgs args)
        {
            args.TimeStamp = this.lastRun;
            args.ItemValue = this.Member20;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }
        public void OnSetMember20Value(object sender, ItemValueEventArgs args)
        {
            // Like the other flags, Member20 keeps a written value only until the next Run flips
            // it.
            this.Member20 = args.GetValue<Boolean>();
            this.startTime = RaldeRen.Runtime.FastDateTime.Now;
            args.Quality = RaldeRen.Driver.DataQualities.Good;
        }

        public void Run(int updateRate)
        {
            // The test is <= rather than <, so a member sitting at its ceiling still gets one more
            // step. Member1 at 111.0 can reach just under 112 before the following Run sets it to
            // 0.
            if (this.Member1 <= 111.0)
                this.Member1 += random.NextDouble();
            else
                this.Member1 = 0.0;

            
            // The ceilings rise with the member number, from 111 for Member1 to 1111 for Member10.
            if (this.Member2 <= 222.0)
                this.Member2 += random.NextDouble();
            else
                this.Member2 = 0.0;

            if (this.Member3 <= 333.0)
                this.Member3 += random.NextDouble();
            else
                this.Member3 = 0.0;

            if (this.Member4 <= 444.0)
                this.Member4 += random.NextDouble();
            else
                this.Member4 = 0.0;

            if (this.Member5 <= 555.0)
                this.Member5 += random.NextDouble();
            else
                this.Member5 = 0.0;

            if (this.Member6 <= 666.0)
                this.Member6 += random.NextDouble();
            else
                this.Member6 = 0.0;

            if (this.Member7 <= 777.0)
                this.Member7 += random.NextDouble();
            else
                this.Member7 = 0.0;

            if (this.Member8 <= 888.0)
                this.Member8 += random.NextDouble();
            else
                this.Member8 = 0.0;

            if (this.Member9 <= 999.0)
                this.Member9 += random.NextDouble();
            else
                this.Member9 = 0.0;

            // From 0 after a reset, Member10 takes more than 2000 steps on average to wrap again,
            // since each step adds about 0.5.
            if (this.Member10 <= 1111.0)
                this.Member10 += random.NextDouble();
            else
                this.Member10 = 0.0;

            // Each call of Run flips all ten booleans exactly once.
            this.Member11 = !this.Member11;
            this.Member12 = !this.Member12;
            this.Member13 = !this.Member13;
            this.Member14 = !this.Member14;
            this.Member15 = !this.Member15;
            this.Member16 = !this.Member16;
            this.Member17 = !this.Member17;
            this.Member18 = !this.Member18;
            this.Member19 = !this.Member19;
            this.Member20 = !this.Member20;

            // Stamped after all members have changed, so the timestamp the getters report belongs
            // to this set of values.
            this.lastRun = RaldeRen.Runtime.FastDateTime.Now;
        }

        /// <summary>
        /// Keeps all values, so they continue from where they were if Run is called again.
        /// </summary>
        public void Stop()
        {
        }
    }
}
