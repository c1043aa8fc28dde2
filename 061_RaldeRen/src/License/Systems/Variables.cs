/*
 * Variable limits: allowed driver names and nullable caps. They are compared by value, so
 * LicenseSystemOptions can tell customised settings from defaults.
 */
using System;

namespace RaldeRen.License.Systems
{
    public class Variables
    {
        public string[] Drivers { get; set; }
        public int? MaxChannels { get; set; }
        public int? MaxCount { get; set; }
        public int? MaxGroups { get; set; }

        public static bool operator ==(Variables left, Variables right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Variables left, Variables right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Variables)obj);
        }

        public override int GetHashCode()
        {
            // Drivers enters the hash as the array reference.
            return HashCode.Combine(MaxCount, MaxGroups, MaxChannels, Drivers);
        }

        /// <summary>
        /// Drivers is compared with static object.Equals. Two nulls match, and a non-null array
        /// never equals the default's null, so setting Drivers makes System report Options.
        /// </summary>
        protected bool Equals(Variables other)
        {
            return MaxCount == other.MaxCount
                   && MaxGroups == other.MaxGroups
                   && MaxChannels == other.MaxChannels
                   && Equals(Drivers, other.Drivers);
        }
    }
}
