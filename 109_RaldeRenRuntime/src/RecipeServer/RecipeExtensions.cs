/*
 * Helpers for project recipes. One lists the names of a recipe's enabled items, plus each
 * sub-recipe's file-name variable when sub-recipes are not stored inside the file. The other
 * copies a recipe's save details into a remote file-info object.
 */
namespace RaldeRen.Runtime.RecipeServer
{
    using System.Collections.Generic;
    using System.Linq;
    using RaldeRen.ProjectFileModel;
    using RaldeRen.RemoteService;

    internal static class RecipeExtensions
    {
        /// <summary>
        /// Gets only enabled items.
        /// </summary>
        /// <param name="recipe">The recipe.</param>
        public static IEnumerable<string> GetAllEnabledItemNames(this Recipe recipe)
        {
            foreach (var item in recipe.Items.Where(itm => itm.Enabled))
            {
                yield return item.Name;
            }

            // Both exits leave only the enabled item names. When sub-recipes are stored in the
            // file they are loaded as attached buffers, so their file-name variables are not
            // needed.
            if (recipe.SubRecipes == null)
            {
                yield break;
            }

            if (recipe.IncludeSubRecipesInFile)
            {
                yield break;
            }

            foreach (var item in recipe.SubRecipes)
            {
                yield return item.RecipeFileNameVariableFullName;
            }
        }

        public static RemRecipeFileInfo ToRemRecipeFileInfo(this IRecipeInfo recipeInfo)
        {
            // Maps the last-saved time, machine and user to LastChanged, MachineName and UserName.
            return new RemRecipeFileInfo
            {
                Description = recipeInfo.Description,
                LastChanged = recipeInfo.LastSaved,
                MachineName = recipeInfo.LastSavedFromMachine,
                UserName = recipeInfo.LastSavedByUser,
            };
        }
    }
}
