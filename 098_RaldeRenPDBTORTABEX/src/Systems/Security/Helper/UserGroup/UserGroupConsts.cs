using RaldeRen.PDB.TORTABEX.Systems.Security.Helper;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper.UserGroup
{
    /// <summary>
    /// Class with constant expressions for UserGroupHelper.
    /// </summary>
    internal class UserGroupConsts
    {
        #region Internals

        /// <summary>
        /// Class with constant expressions for the root node of editor table.
        /// </summary>
        internal class Nodes
        {
            /// <summary>
            /// Key of the root node for user groups.
            /// </summary>
            internal const string KeyRoot = "UserGroups";
        }

        /// <summary>
        /// Class with constant expressions for the columns of editor table.
        /// </summary>
        internal class Columns
        {
            /// <summary>
            /// Column names of the user group editor table. Each value matches its constant name,
            /// so renaming a value renames the column key.
            /// </summary>
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string Comment = "Comment";
            internal const string LanguageText = "LanguageText";
            internal const string ParamNames = "ParamNames";
            internal const string Checksum = "Checksum";

            internal const string Level = "Level";
            internal const string Rights = "Rights";

            internal const string PermitDelete = "PermitDelete";

            /// <summary>
            /// Password renewal, auto log-off, lockout, last-user and exclusion settings of a
            /// group.
            /// </summary>
            internal const string RenewPassword = "RenewPassword";
            internal const string AutoLogOffTime = "AutoLogOffTime";
            internal const string InvalidateAfterFailedLogOns = "InvalidateAfterFailedLogOns";
            internal const string ProposeLastUserTime = "ProposeLastUserTime";
            internal const string RenewPasswordHintTime = "RenewPasswordHintTime";
            internal const string UserExclusionTime = "UserExclusionTime";
        }

        #endregion
    }
}
