/*
 * Defines the string keys for the security system configuration: one root node key, then column
 * keys grouped into common authorization settings, administration settings, username length limits
 * and password rules. The nested classes only scope the constants and hold no state or logic.
 */
using System;

namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper.Configuration
{
    class SecurityConfigurationConsts
    {
        internal class Nodes
        {
            internal const String KeyRoot = "SecuritySystemConfiguration";
        }

        internal class ColumnsCommon
        {
            internal const string AuthorizationMode = "AuthorizationMode";
            internal const string StoreFullUserName = "StoreFullUserName";
        }

        internal class ColumnsAdministration
        {
            internal const string System = "System";
            internal const string DCUseAllGroups = "DCUseAllGroups";
        }

        /// <summary>
        /// Username and password both define MaximumLength and MinimumLength, and the "Username_"
        /// and "Password_" prefixes keep the stored keys distinct.
        /// </summary>
        internal class ColumnsUser
        {
            internal const string MaximumLength = "Username_MaximumLength";
            internal const string MinimumLength = "Username_MinimumLength";
        }

        internal class ColumnsPassword
        {
            internal const string MaximumLength = "Password_MaximumLength";
            internal const string MinimumLength = "Password_MinimumLength";
            /// <summary>
            /// The C# name and the stored key differ here and on the next line: AgingEntries maps
            /// to "Password_AgingCount" and AgingDays maps to "Password_AgingTime".
            /// </summary>
            internal const string AgingEntries = "Password_AgingCount";
            internal const string AgingDays = "Password_AgingTime";
            internal const string MinimumDifferentChars = "Password_MinimumDifferentChars";
            internal const string MinimumDiffCharsToPriorPW = "Password_MinimumDiffCharsToPriorPW";
            internal const string MaximumSubsequentEqualChars = "Password_MaximumSubsequentEqualChars";
            internal const string MustContainLetters = "Password_MustContainLetters";
            internal const string MustContainDigits = "Password_MustContainDigits";
            internal const string MustContainSpecialCharacters = "Password_MustContainSpecialCharacters";
            internal const string MustContainUpperandLowerCase = "Password_MustContainUpperandLowerCase";
            internal const string UserNameUnequalPassword = "Password_UserNameUnequalPassword";
        }
    }
}
