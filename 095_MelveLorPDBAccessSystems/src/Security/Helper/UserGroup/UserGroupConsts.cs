/*
 * Holds string constants for user-group column names. Columns has the grid field names, such as
 * Name, Level and Checksum. DataColumns has the Rights entry. Using these constants keeps every
 * lookup of a column spelled the same way.
 */
namespace MelveLor.PDB.Access.Systems.Security.Helper.UserGroup
{
    internal class UserGroupConsts
    {
        internal class Columns
        {
            internal const string Name = "Name";
            internal const string Comment = "Comment";
            internal const string AutoLogOffTime = "AutoLogOffTime";
            internal const string PermitDelete = "PermitDelete";
            internal const string RenewPassword = "RenewPassword";
            internal const string InvalidateAfterFailedLogOns = "InvalidateAfterFailedLogOns";
            internal const string Deleted = "Deleted";
            internal const string Checksum = "Checksum";
            internal const string Level = "Level";
        }

        internal class DataColumns
        {
            internal const string Rights = "Rights";
        }
    }
}
