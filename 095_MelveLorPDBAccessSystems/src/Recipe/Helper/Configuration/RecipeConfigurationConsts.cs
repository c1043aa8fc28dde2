/*
 * Holds the column-name constants for the recipe configuration table; the same strings also serve
 * as the keys of the stored settings.
 */
namespace MelveLor.PDB.Access.Systems.Recipe.Helper.Configuration
{
    internal class RecipeConfigurationConsts
    {
        internal class Columns
        {
            /// <summary>
            ///     maxconcurrentorders
            /// </summary>
            internal const string MaxConcurrentOrders = "maxconcurrentorders";

            /// <summary>
            ///     filemode
            /// </summary>
            internal const string FileMode = "filemode";
        }
    }
}
