/*
 * One note on a recipe; Id is nullable, so a note may carry no identifier.
 */
using System;

namespace RaldeRen.Runtime.RecipeServer
{
    public interface IRecipeNote
    {
        int? Id { get; }
        DateTimeOffset Timestamp { get; }
        string Text { get; }
        string User { get; }
        string Machine { get; }
    }
}
