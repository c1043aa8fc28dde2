/*
 * Holds the editor column name for entries of the forbidden-password list.
 */
namespace MelveLor.PDB.Access.Systems.Security.Helper.Configuration
{
    internal class BadPasswordsConsts
    {
        internal class Columns
        {
            internal const string Password = "Password";
        }
    }
}
