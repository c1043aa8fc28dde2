/*
 * Declares the three column keys used for sub-recipe data, Name, SortIndex and Comment, each
 * spelled like its identifier.
 */
namespace MelveLor.PDB.Access.Systems.Recipe.Helper.SubRecipe
{
  internal class SubRecipeConsts
  {
    #region Sub Classes

    internal class Columns
    {
      #region Internal Constants

      internal const string Name = "Name";

      internal const string SortIndex = "SortIndex";

      internal const string Comment = "Comment";

      #endregion Internal Constants
    }

    #endregion Sub Classes
  }
}
