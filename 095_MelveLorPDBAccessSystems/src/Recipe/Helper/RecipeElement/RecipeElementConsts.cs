/*
 * Holds the column-name constants for the recipe member table; the same names key its columns, its
 * configuration entries and the row-info lookups that copy values back to member rows, and
 * VarRecipe also keys the add-row service.
 */
namespace MelveLor.PDB.Access.Systems.Recipe.Helper.RecipeElement
{
    internal class RecipeElementConsts
    {
        internal class Columns
        {
            /// <summary>
            ///     VarRecipe
            /// </summary>
            internal const string VarRecipe = "VarRecipe";

            /// <summary>
            ///     DefaultValue
            /// </summary>
            internal const string DefaultValue = "DefaultValue";

            /// <summary>
            ///     ChildID
            /// </summary>
            internal const string ChildID = "ChildID";

            /// <summary>
            ///     SortIndex
            /// </summary>
            internal const string SortIndex = "SortIndex";

            /// <summary>
            ///     Comment
            /// </summary>
            internal const string Comment = "Comment";
        }
    }
}
