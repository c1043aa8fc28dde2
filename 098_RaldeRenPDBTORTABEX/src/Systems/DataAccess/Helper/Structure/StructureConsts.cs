using RaldeRen.PDB.TORTABEX.Systems;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Structure
{
  class StructureConsts
  {
    #region Inner Class (Columns)
    /// <summary>
    /// Column names of the structure editor table.
    /// </summary>
    internal class Columns
    {
      internal const string ID = "ID";
      internal const string Name = "Name";
      internal const string OrderByOffset = "OrderByOffset";
      internal const string Comment = "Comment";
    }
    #endregion

    #region Inner Class (Nodes)
    /// <summary>
    /// Diese Klasse dient zur Verwaltung der Schlüssel (Keys) für die Knoten-Elemente (Nodes) im Daten-Zugriffssystem-Baum (DataAccessSystemTree).
    /// </summary>
    internal class Nodes
    {
      /// <summary>
      /// Key of the root node that holds the structures in the data-access tree.
      /// </summary>
      internal const string KeyRoot = "Structures";
    }
    #endregion
  }
}
