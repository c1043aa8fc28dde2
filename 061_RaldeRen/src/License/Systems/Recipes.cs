/*
 * Recipe limits: a nullable count and three option flags. They are compared by value, so
 * LicenseSystemOptions can tell an edited instance from a fresh one.
 */
using System;

namespace RaldeRen.License.Systems
{
    /// <summary>
    /// Not a RaldeRenCPS member, so GetOrAddOptions&lt;Recipes&gt; returns a detached
    /// LicenseSystemOptions. Equality compares all four fields, as for the other systems.
    /// </summary>
    public class Recipes
    {
        public EnableOption ChangeHistory { get; set; }
        public EnableOption DataVerification { get; set; }
        public int? MaxCount { get; set; }
        public EnableOption SubRecipes { get; set; }

        /// <summary>
        /// The operators go through static object.Equals, so null on either side is handled before
        /// the virtual Equals runs.
        /// </summary>
        public static bool operator ==(Recipes left, Recipes right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Recipes left, Recipes right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // A subclass instance never equals a Recipes instance, because the runtime types must
            // match exactly.
            if (obj.GetType() != GetType()) return false;
            return Equals((Recipes)obj);
        }

        public override int GetHashCode()
        {
            // Hashes exactly the fields that Equals compares, with option values cast to int.
            return HashCode.Combine(MaxCount, (int)SubRecipes, (int)ChangeHistory, (int)DataVerification);
        }

        protected bool Equals(Recipes other)
        {
            return MaxCount == other.MaxCount
                   && SubRecipes == other.SubRecipes
                   && ChangeHistory == other.ChangeHistory
                   && DataVerification == other.DataVerification;
        }
    }
}
