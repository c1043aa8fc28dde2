namespace MelveLor.PDB
{
   /// <summary>
   /// Column and attribute names the text tables share in every project database format.
   /// </summary>
   public static class DBFieldNames
   {
      public const string Name = "Name";
      public const string Text = "Text";
      public const string Params = "Params";
      public const string Descr = "Descr";
      public const string UniqueDataRow = "UniqueDataRow";
   }
}
