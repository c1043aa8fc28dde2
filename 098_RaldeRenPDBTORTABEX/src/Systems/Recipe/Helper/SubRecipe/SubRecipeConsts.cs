namespace RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.SubRecipe
{
    using System;

    /// <summary>
    /// Column names of the sub-recipe editor table; editor tables and the code that reads them must
    /// use the same strings.
    /// </summary>
    internal class SubRecipeConsts
    {
        /// <summary>
        /// Name maps to the column "Type", so the displayed name column and its key differ;
        /// renaming either string breaks lookups that use the other.
        /// </summary>
        internal class Columns
        {
            /// <summary>
            /// ID
            /// </summary>
            internal const string ID = "ID";
            /// <summary>
            /// Name
            /// </summary>
            internal const string Name = "Type";
            /// <summary>
            /// VarRecipe
            /// </summary>
            internal const string VarRecipe = "VarRecipe";
            /// <summary>
            /// Enabled
            /// </summary>
            internal const string Enabled = "Enabled";
            /// <summary>
            /// Comment
            /// </summary>
            internal const string Comment = "Comment";
            /// <summary>
            /// SortIndex
            /// </summary>
            internal const string SortIndex = "SortIndex";
        }
    }
}
