/*
 * Notification that is itself a list of RecipeNoteChange items, with no members of its own.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RecipeNotesChanged : List<RecipeNoteChange>, ICommand
    {
        #region ICommand Members


		#endregion
    }
}
