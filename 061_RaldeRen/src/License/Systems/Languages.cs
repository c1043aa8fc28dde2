/*
 * Language limits: a nullable count and a text-editing option. Value equality lets a default
 * instance be told apart from one with limits set.
 */
using System;

namespace RaldeRen.License.Systems
{
    public class Languages
    {
        public int? MaxCount { get; set; }
        public EnableOption ModifyTexts { get; set; }

        public static bool operator ==(Languages left, Languages right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Languages left, Languages right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Languages)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal instances share a hash
            // code.
            return HashCode.Combine(MaxCount, (int)ModifyTexts);
        }

        /// <summary>
        /// Lifted == treats two null MaxCount values as equal, so two unset instances match.
        /// </summary>
        protected bool Equals(Languages other)
        {
            return MaxCount == other.MaxCount
                   && ModifyTexts == other.ModifyTexts;
        }
    }
}
