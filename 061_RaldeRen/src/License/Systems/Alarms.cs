/*
 * Alarm limits on top of the shared HistoricalData fields. Value equality lets
 * LicenseSystemOptions tell a customised Alarms object from a default one.
 */
using System;

namespace RaldeRen.License.Systems
{
    public class Alarms : HistoricalData
    {
        public EnableOption CustomAlarms { get; set; }
        public int? MaxClasses { get; set; }
        public int? MaxCount { get; set; }
        public int? MaxGroups { get; set; }

        public static bool operator ==(Alarms left, Alarms right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Alarms left, Alarms right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// The exact runtime type must match, so an Alarms object never equals a plain
        /// HistoricalData or another subclass with the same shared fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Alarms)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine((base.GetHashCode()), MaxCount, MaxGroups, MaxClasses, (int)CustomAlarms);
        }

        /// <summary>
        /// base.Equals(other) binds to the protected HistoricalData overload, which compares the
        /// five shared fields before the alarm fields are checked.
        /// </summary>
        protected bool Equals(Alarms other)
        {
            return base.Equals(other)
                   && MaxCount == other.MaxCount
                   && MaxGroups == other.MaxGroups
                   && MaxClasses == other.MaxClasses
                   && CustomAlarms == other.CustomAlarms;
        }
    }
}
