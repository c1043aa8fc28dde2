namespace MelveLor.PDB
{
   /// <summary>
   /// The access right of a variable, as the selection systems filter on it (Read = 1, Write = 2,
   /// ReadWrite = 3, as the variables' access columns store them). None, or NotDefined, turns the filter off.
   /// </summary>
   public enum AccessRights
   {
      None = 0,
      NotDefined = None,
      Read = 1,
      Write = 2,
      ReadWrite = 3,
      ReadOnce = 4
   }
}
