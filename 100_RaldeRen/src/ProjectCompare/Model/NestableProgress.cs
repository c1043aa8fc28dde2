/*
 * Merges the progress of child reporters into one weighted average that this reporter publishes
 * through Progress<ProgressReport>. Each child added through AddProgress is wrapped with its
 * weight and subscribed to. Every child report then stores that child's latest value and message
 * and recomputes the parent's value, which nested parents pass upward in turn. The message carried
 * is the latest one set by this reporter or received from a child.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.ProjectCompare.Model
{
    class NestableProgress : Progress<ProgressReport>
    {
        #region internalClass

        /// <summary>
        /// Tracks one child's weight and its latest reported value; equality compares the child
        /// reporter and that value but not the weight.
        /// </summary>
        private class InternalProgress : IEquatable<InternalProgress>
        {
            public readonly NestableProgress progress;
            public readonly double weight;
            public double lastReport = 0;

            public InternalProgress(NestableProgress progress, double weight)
            {
                this.progress = progress;
                this.weight = weight;
            }

            public static bool operator !=(InternalProgress progress1, InternalProgress progress2)
            {
                return !(progress1 == progress2);
            }

            public static bool operator ==(InternalProgress progress1, InternalProgress progress2)
            {
                return progress1.Equals(progress2);
            }

            public override bool Equals(object obj)
            {
                return obj is InternalProgress && Equals((InternalProgress)obj);
            }

            public bool Equals(InternalProgress other)
            {
                return EqualityComparer<NestableProgress>.Default.Equals(this.progress, other.progress) && this.lastReport == other.lastReport;
            }

            public override int GetHashCode()
            {
                var hashCode = -2095537043;
                hashCode = hashCode * -1521134295 + EqualityComparer<NestableProgress>.Default.GetHashCode(this.progress);
                hashCode = hashCode * -1521134295 + this.lastReport.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        readonly List<InternalProgress> nestedProgresses;
        string lastMessage;
        /// <summary>
        /// Sum of all child weights. It is only read after at least one child with a positive
        /// weight has been added, so the division in RefreshValue never divides by zero.
        /// </summary>
        double totalWeight;

        public NestableProgress()
        {
            this.nestedProgresses = new List<InternalProgress>();
        }

        public NestableProgress(Action<ProgressReport> handler) : base(handler)
        {
            this.nestedProgresses = new List<InternalProgress>();
        }

        public void AddProgress(NestableProgress progress, double weight = 1)
        {
            if (weight <= 0)
                throw new ArgumentException("The weight has to be greater then 0");

            this.totalWeight += weight;

            var intProgress = new InternalProgress(progress, weight);
            this.nestedProgresses.Add(intProgress);

            progress.ProgressChanged += (o, e) =>
            {
                intProgress.lastReport = e.Current;
                // A child's message replaces the parent's as it is, so a child that never set a
                // message passes null upward.
                this.lastMessage = e.Message;

                RefreshValue();
            };

            RefreshValue();
        }

        /// <summary>
        /// Creates count children sharing one weight; a count of 0 returns an empty array, and a
        /// weight of 0 or less throws on the first child.
        /// </summary>
        public NestableProgress[] CreateNestedProgresses(int count, int weight = 1)
        {
            var result = new NestableProgress[count];

            for (int i = 0; i < count; i++)
            {
                result[i] = new NestableProgress();
                AddProgress(result[i], weight);
            }


            return result;
        }

        public void Report(double current, string message)
        {
            // A null or empty message keeps the previous one, so value-only reports still carry
            // text.
            if (!String.IsNullOrEmpty(message))
                this.lastMessage = message;

            ((IProgress<ProgressReport>)this).Report(new ProgressReport(this.lastMessage, current));
        }

        public void Report(double value)
        {
            Report(value, null);
        }

        void RefreshValue()
        {
            // Weighted mean of the latest child values: with weights 1 and 3 reporting 1.0 and
            // 0.5, the result is (1·1.0 + 3·0.5) / 4 = 0.625.
            var currentValue = this.nestedProgresses.Select(o => o.lastReport * o.weight).Sum();

            Report(currentValue / this.totalWeight, this.lastMessage);
        }
    }
}
