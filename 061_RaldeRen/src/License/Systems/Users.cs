/*
 * User-management limits: access-control and external-user options, a nullable group cap and two
 * modify flags. They are compared by value, so LicenseSystemOptions can detect non-default
 * settings.
 */
using System;

namespace RaldeRen.License.Systems
{
    public class Users
    {
        public AccessControlOption AccessControl { get; set; }
        public DisableOption External { get; set; }
        public int? MaxGroupsCount { get; set; }
        public EnableOption ModifyAccessControl { get; set; }
        public EnableOption ModifyGroups { get; set; }

        /// <summary>
        /// Delegates to static object.Equals, which handles null operands and otherwise calls the
        /// override below.
        /// </summary>
        public static bool operator ==(Users left, Users right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Users left, Users right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Users)obj);
        }

        public override int GetHashCode()
        {
            // The three option kinds are cast to int for hashing. The five fields are the same
            // ones that Equals compares.
            return HashCode.Combine(MaxGroupsCount, (int)AccessControl, (int)External, (int)ModifyAccessControl, (int)ModifyGroups);
        }

        protected bool Equals(Users other)
        {
            return MaxGroupsCount == other.MaxGroupsCount
                   && AccessControl == other.AccessControl
                   && External == other.External
                   && ModifyAccessControl == other.ModifyAccessControl
                   && ModifyGroups == other.ModifyGroups;
        }
    }
}
