namespace RaldeRen.PDB
{
  using System;

  public static class DBVersion
  {

    /// <summary>
    /// Project databases are checked against this exact four-part version.
    /// </summary>
    public static readonly Version Required = new Version(7, 3, 0, 4);
       
    public static readonly bool Support64BitProcess = true;
  }
}
