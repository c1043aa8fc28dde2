/*
 * Holds a recipe's sub-recipes under the name SubRecipes, with the recipe as parent.
 */
using RaldeRen.Comparer;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class SubRecipeCollection : HierarchicalCollection<Recipe, SubRecipe>
    {
        internal SubRecipeCollection(Recipe parent) :
            base(parent, "SubRecipes", null)
        {
        }
    }
}
