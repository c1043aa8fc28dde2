/*
 * Trend limits on top of HistoricalData. They add archive and count caps to the shared fields used
 * for value equality.
 */
using System;

namespace RaldeRen.License.Systems
{
    public class Trends : HistoricalData
    {
        public int? MaxArchives { get; set; }
        public int? MaxCount { get; set; }

        public static bool operator ==(Trends left, Trends right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Trends left, Trends right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Trends)obj);
        }

        public override int GetHashCode()
        {
            // Folds in the base hash of the five shared fields, matching the base.Equals call
            // below.
            return HashCode.Combine(base.GetHashCode(), MaxCount, MaxArchives);
        }

        protected bool Equals(Trends other)
        {
            // Lifted == is true when both MaxCount values are null, so two unset instances equal
            // each other and the default.
            return base.Equals(other)
                   && MaxCount == other.MaxCount
                   && MaxArchives == other.MaxArchives;
        }
    }
}
