/*
 * Returns result data for a recipe together with result data for its sub-recipes.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    internal class RecipeActionResult
    {
        public RecipeResultData Data { get; set; }
        public List<RecipeResultData> SubRecipesData { get; set; }
    }
}
