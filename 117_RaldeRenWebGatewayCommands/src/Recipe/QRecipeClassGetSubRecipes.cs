/*
 * Request naming one recipe class; the matching reply carries a list of SubRecipe items.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
	internal class QRecipeClassGetSubRecipes : IRequestCommand
	{
		#region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
	}
}
