/*
 * Names the columns of the security configuration editor row. SecurityConfigurationHelper reads
 * and writes the store under literal keys with the same text, so changing a value here renames
 * only the editor column.
 */
namespace MelveLor.PDB.Access.Systems.Security.Helper.Configuration
{
    internal class SecurityConfigurationConsts
    {
        internal class Columns
        {
            internal const string StoreFullUserName = "StoreFullUserName";
            internal const string MinimumPasswordLength = "MinimumPasswordLength";
            internal const string PasswordAgingEntries = "PasswordAgingEntries";
            internal const string PasswordAgingDays = "PasswordAgingDays";
            internal const string DCUseAllGroups = "DCUseAllGroups";
            internal const string RemoteUserServer = "RemoteUserServer";
            internal const string AuthorizationMode = "AuthorizationMode";
            internal const string System = "System";
            internal const string PasswordOptions = "PasswordOptions";
            internal const string DomainName = "DomainName";
        }

        /// <summary>
        /// Boolean editor columns, each showing one GetBlobModeBit index of PasswordOptions: 0 for
        /// letters, 1 for digits, 2 for special characters.
        /// </summary>
        internal class PasswordOptionColumns
        {
            internal const string PasswordMustContainLetters = "PasswordMustContainLetters";
            internal const string PasswordMustContainDigits = "PasswordMustContainDigits";
            internal const string PasswordMustContainSpecialCharacters = "PasswordMustContainSpecialCharacters";
        }
    }
}
