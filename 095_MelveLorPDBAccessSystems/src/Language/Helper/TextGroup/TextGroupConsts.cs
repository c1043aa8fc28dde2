/*
 * Holds the text-group editor column names as constants, so every use of a column refers to one
 * shared string.
 */
namespace MelveLor.PDB.Access.Systems.Language.Helper.TextGroup
{
    internal class TextGroupConsts
    {
        internal class Columns
        {
            internal const string Name = "Name";
            internal const string Type = "Type";
            internal const string Delete = "Delete";
            internal const string Rename = "Rename";
            internal const string Parameter = "Parameter";
        }
    }
}
