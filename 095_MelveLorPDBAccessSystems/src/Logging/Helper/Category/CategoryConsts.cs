/*
 * Gathers the column names CatID, Name, Enabled and Comment as string constants in a nested
 * Columns class.
 */
namespace MelveLor.PDB.Access.Systems.Logging.Helper.Category
{
    internal class CategoryConsts
    {
        internal class Columns
        {
            internal const string CatID   = "CatID";
            internal const string Name    = "Name";
            internal const string Enabled = "Enabled";
            internal const string Comment = "Comment";
        }
    }
}
