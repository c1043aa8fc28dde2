/*
 * Notification whose payload is the list itself: it extends a List of RecipeBufferChange and adds
 * no members.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RecipeBufferChanged : List<RecipeBufferChange>, ICommand
    {
        #region ICommand Members


		#endregion
    }
}
