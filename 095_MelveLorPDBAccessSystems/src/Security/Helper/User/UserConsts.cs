/*
 * Holds the column names of user records as string constants. Columns has the ordinary user
 * columns, and DataColumns has the extra ones that the existing note places in hidden data rows.
 * Code that refers to these constants spells each column name the same way everywhere.
 */
namespace MelveLor.PDB.Access.Systems.Security.Helper.User
{
    internal class UserConsts
    {
        #region [internal] Class Columns
        internal class Columns
        {
            internal const string ParentID = "ParentID";
            internal const string Name = "Name";
            internal const string FullName = "FullName";
            internal const string Password = "Password";
            internal const string FailedLogOns = "FailedLogOns";
            internal const string UserState = "UserState";
            internal const string FirstLogOn = "FirstLogOn";
            internal const string Comment = "Comment";
            internal const string Deleted = "Deleted";
            internal const string Code = "Code";
            internal const string Checksum = "Checksum";
            /// <summary>
            /// Because these are const strings, they can also serve as switch case labels and
            /// attribute arguments.
            /// </summary>
            internal const string DeactivationTime = "DeactivationTime";
        }
        #endregion

        #region [internal] Class DataColumns
        internal class DataColumns
        {
            // Additional data columns used only in the hidden data rows 
            internal const string PasswordCrypt = "PasswordCrypt";
            internal const string RemoteUserGroupMapping = "RemoteUserGroupMapping";
        }
        #endregion
    }
}
