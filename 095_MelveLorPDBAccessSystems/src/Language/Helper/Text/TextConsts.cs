/*
 * Column names shared by the text editor table, its configuration entries and its row mapping.
 */
namespace MelveLor.PDB.Access.Systems.Language.Helper.Text
{
    internal class TextConsts
    {
        internal class Columns
        {
            internal const string Name = "Name";
            internal const string ParamNames = "ParamNames";
            internal const string Description = "Description";
        }
    }
}
