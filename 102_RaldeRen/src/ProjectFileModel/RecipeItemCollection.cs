/*
 * Holds a recipe's items and sorts them in place, either by a given mode or by the configured one.
 */
using System;
using RaldeRen.Comparer;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class RecipeItemCollection : HierarchicalCollection<Recipe, RecipeItem>
    {
        internal RecipeItemCollection(Recipe parent) :
            base(parent, "Items", null)
        {
        }

        /// <summary>
        /// Without a mode, uses the SortMode from the Config of the recipe's parent. If that chain
        /// is missing, the mode stays null, falls to the default branch and throws
        /// ArgumentOutOfRangeException. SortIndex sorts in ascending order, so indexes 3, 1, 2
        /// become 1, 2, 3.
        /// </summary>
        public void Sort(RecipeSortMode? sortMode = null)
        {
            if (!sortMode.HasValue)
            {
                if (Parent?.Parent?.Config != null)
                    sortMode = Parent.Parent.Config.SortMode;
            }
            switch (sortMode)
            {
                case RecipeSortMode.SortIndex:
                    SortValues((ria, rib) => ria.SortIndex.CompareTo(rib.SortIndex));
                    break;
                case RecipeSortMode.Alphanumerical:
                    SortValuesByKey(AlphanumericComparer.Default);
                    break;
                case RecipeSortMode.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
