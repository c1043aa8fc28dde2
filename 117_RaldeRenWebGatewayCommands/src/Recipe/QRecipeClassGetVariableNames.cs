/*
 * Request naming a recipe class; the reply returns its variable names as a string list.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassGetVariableNames : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
	}
}
