/*
 * Event limits layered on HistoricalData. Value equality covers the shared fields plus MaxCount,
 * MaxCategories, MaxArchives and Edit, so LicenseSystemOptions can detect customised settings.
 */
using System;

namespace RaldeRen.License.Systems
{
    public class Events : HistoricalData
    {
        /// <summary>
        /// Runs only after Equals(object) has matched the runtime types. The hash below combines
        /// the same fields, so equal objects hash alike.
        /// </summary>
        protected bool Equals(Events other)
        {
            return base.Equals(other)
                   && MaxCount == other.MaxCount
                   && MaxCategories == other.MaxCategories
                   && MaxArchives == other.MaxArchives
                   && Edit == other.Edit;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Events)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine((base.GetHashCode()), MaxCount, MaxCategories, MaxArchives, (int)Edit);
        }

        /// <summary>
        /// The operators use static object.Equals, which returns true for two nulls and false for
        /// one null, and otherwise calls the virtual Equals.
        /// </summary>
        public static bool operator ==(Events left, Events right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Events left, Events right)
        {
            return !Equals(left, right);
        }

        public int? MaxCount { get; set; }
        public int? MaxCategories { get; set; }
        public int? MaxArchives { get; set; }
        public EnableOption Edit { get; set; }
    }
}
