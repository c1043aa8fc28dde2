/*
 * Holds the column names of the recipe-member editor table, the keys RecipeItemHelper uses both to
 * build rows and to read them back.
 */
using System;
using System.Collections.Generic;

namespace RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.RecipeItem
{
    class RecipeItemConsts
    {
        internal class Columns
        {
            internal const String ID = "ID";

            /// <summary>
            /// The member name column is keyed "VarRecipe", and this key is also the name column
            /// handed to EditorTableHelper.
            /// </summary>
            internal const String Name = "VarRecipe";

            /// <summary>
            /// Boolean
            /// </summary>
            internal const String Enabled = "Enabled";

            /// <summary>
            /// String
            /// </summary>
            internal const String Comment = "Comment";

            /// <summary>
            /// List&lt;AttachedParameter&gt;
            /// </summary>
            internal const String ParamNames = "ParamNames";

            /// <summary>
            /// int
            /// </summary>
            internal const String SortIndex = "SortIndex";

            internal const String DefaultValue = "DefaultValue";
        }
    }
}
