/*
 * Request naming one recipe class; the reply carries that class's full description and state.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeServiceGetRecipeClass : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }

    }
}
