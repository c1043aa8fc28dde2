/*
 * Computes integer checksums for users and user groups by joining selected fields into one string,
 * with no separators, and hashing it through HashExtension.CryptString. A user's string comes from
 * GetCheckString, which is public so the same text can be inspected. A group's string includes its
 * rights only under rights-based authorization.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    using System.Globalization;
    using System.Text;

    static public class CheckSumExtensions
    {
        static public int CalculateCheckSum(this User user)
        {
            return HashExtension.CryptString(GetCheckString(user).ToString());
        }

        static public StringBuilder GetCheckString(this User user)
        {
            var sb = new StringBuilder(user.Name);
            sb.Append(user.GroupName);
            // Numeric and date fields use the invariant culture, so the same user gives the same
            // checksum under any thread culture; the field order is part of the result.
            sb.Append(user.CryptedPassword.ToString(CultureInfo.InvariantCulture));
            sb.Append(user.Code);
            sb.Append(user.DeactivationMode.ToString());
            sb.Append(user.DeactivationDate.ToString(CultureInfo.InvariantCulture));
            sb.Append(user.ActiveTimeSpan.ToString());
            return sb;
        }
        static public int CalculateCheckSum(this UserGroup group)
        {
            var sb = new StringBuilder(group.Name);
            sb.Append(group.Level.ToString());

            // Rights affect a group's checksum only in Rights mode; this dereferences
            // group.Parent.Config, so the group must already be attached.
            if (group.Parent.Config.AuthorizationMode == ServerAuthorization.Rights)
            {
                foreach (StringItem right in group.RightNames)
                {
                    sb.Append(right.Value);
                }
            }
            return HashExtension.CryptString(sb.ToString());
        }
    }
}
