/*
 * Holds the time of a recipe file's last change, its description and who saved the recipe.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    internal class RecipeFile
    {
        public long TimeOfLastChange { get; set; }
        public string Description { get; set; }
        public string WhoSavedRecipe { get; set; }
    }
}
