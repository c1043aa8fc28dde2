/*
 * Describes one recorded recipe value change: time, variable, user, machine, previous and new
 * value, and an Indices array.
 */
using System;

namespace RaldeRen.Runtime.RecipeServer
{
    public interface IRecipeChange
    {
        DateTimeOffset Timestamp { get; }
        string VariableName { get; }
        string User { get; }
        string Machine{ get; }
        object PreviousValue { get; }
        object NewValue{ get; }
        int[] Indices { get; }
    }
}
