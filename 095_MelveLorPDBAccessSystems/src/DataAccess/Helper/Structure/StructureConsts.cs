/*
 * Holds the column-name strings for structure items, keyed as compile-time constants so callers
 * share one spelling.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Structure
{
    internal class StructureConsts
    {
        internal class Columns
        {
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string OrderByOffset = "OrderByOffset";
            internal const string Comment = "Comment";
        }
    }
}
