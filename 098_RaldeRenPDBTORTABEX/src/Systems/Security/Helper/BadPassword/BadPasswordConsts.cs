/*
 * Holds string constants for the bad-password table: a root node key and column names, of which
 * Password, Comment and Enabled name the editor table's columns.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper.BadPassword
{
  internal class BadPasswordConsts
  {
    #region SubClasses //////////////////////////////////////////////////////////////////////////
    internal class Nodes
    {
      internal const string KeyRoot = "LockedPasswords";
    }

    internal class Columns
    {
      internal const string ID = "ID";
      internal const string Name = "Password";
      internal const string Enabled = "Enabled";
      internal const string Comment = "Comment";
    }
    #endregion Subclasses
  }
}
