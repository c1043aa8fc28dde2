/*
 * Response returning recipe changes as a list of RecipeChange items. The list is null until
 * assigned, not empty.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassGetChanges : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public List<RecipeChange> Changes { get; set; }
	}
}
