/*
 * Holds column-name string constants in two nested classes, Columns with four names and
 * DataColumns with one; the outer class keeps no state and has only an empty constructor.
 */
namespace MelveLor.PDB.Access.Systems.Security.Helper.Right
{
    class RightConsts
    {
        public RightConsts()
        {
            
        }

        internal class Columns
        {
            internal const string Name = "Name";
            internal const string Checksum = "Checksum";
            internal const string Deleted = "Deleted";
            internal const string Comment = "Comment";
        }

        internal class DataColumns
        {
            internal const string Groups = "Groups";
        }
    }
}
