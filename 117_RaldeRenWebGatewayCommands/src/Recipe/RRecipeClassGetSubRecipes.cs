/*
 * Response listing the sub-recipes of a class as SubRecipe items, with RequestID and Authorized.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
	internal class RRecipeClassGetSubRecipes : IResponseCommand
	{
		#region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public List<SubRecipe> SubRecipes { get; set; }
	}
}
