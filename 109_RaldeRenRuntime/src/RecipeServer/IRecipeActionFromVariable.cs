namespace RaldeRen.Runtime.RecipeServer
{
    /// <summary>
    /// A recipe action that a project variable triggers (load, save, ... by a bit or an integer
    /// variable); the recipe server holds one per configured trigger.
    /// </summary>
    internal interface IRecipeActionFromVariable
    {
    }
}
