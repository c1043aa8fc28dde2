/*
 * Response returning a Success flag and a list of RecipeNote items. The list is null until
 * assigned, so check it before use.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassGetNotes : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public bool Success { get; set; }
		public List<RecipeNote> Notes { get; set; }
	}
}
