/*
 * Holds the string keys the recipe configuration helper uses: the key under which its tree node is
 * registered and the names of the columns in its one-row editor table.
 */
using System;

namespace RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.Configuration
{
    class RecipeConfigurationConsts
    {
        internal class Nodes
        {
            /// <summary>
            /// "RecipeSystemConfiguration"
            /// </summary>
            internal const String KeyRoot = "RecipeSystemConfiguration";
        }

        /// <summary>
        /// Values here are editor-table column names; each summary gives the column's data type.
        /// </summary>
        internal class Columns
        {
            /// <summary>
            /// int
            /// </summary>
            internal const string MaxConcurrentOrders = "maxconcurrentorders";

            /// <summary>
            /// int
            /// </summary>
            internal const string FileMode = "filemode";

            /// <summary>
            /// int
            /// </summary>
            internal const string SortMode = "SortMode";
        }
    }
}
