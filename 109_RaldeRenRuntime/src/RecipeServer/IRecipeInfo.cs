/*
 * Read-only description of a recipe: class, name and description, and who last saved it, from
 * which machine and when.
 */
using System;

namespace RaldeRen.Runtime.RecipeServer
{
    public interface IRecipeInfo
    {
        string ClassName { get; }
        string Name { get; }
        string Description { get; }
        string LastSavedByUser { get; }
        string LastSavedFromMachine { get; }
        DateTimeOffset LastSaved { get; }
    }
}
