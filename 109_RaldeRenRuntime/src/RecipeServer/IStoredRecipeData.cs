/*
 * Bundles what is stored for one recipe: info, values, notes and changes; only Name is settable.
 */
using System.Collections.Generic;

namespace RaldeRen.Runtime.RecipeServer
{
    public interface IStoredRecipeData
    {
        string Name { get; set; }
        IRecipeInfo RecipeInfo { get; }
        IEnumerable<IRecipeValue> Values { get; }
        IEnumerable<IRecipeNote> Notes { get; }
        IEnumerable<IRecipeChange> Changes { get; }
    }
}
