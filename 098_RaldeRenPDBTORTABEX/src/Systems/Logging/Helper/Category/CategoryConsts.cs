/*
 * Defines string constants: the key of the categories root node and the seven column names used
 * for a category row, from ID and Name through IsSystemCategory.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Category
{
    internal class CategoryConsts
    {
        internal class Nodes
        {
            internal const string KeyRoot = "Categories";
        }

        internal class Columns
        {
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string LanguageText = "LanguageText";
            internal const string ParamNames = "ParamNames";
            internal const string Enabled = "Enabled";
            internal const string Comment = "Comment";
            internal const string IsSystemCategory = "IsSystemCategory";
        }
    }
}
