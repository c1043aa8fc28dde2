/*
 * Request carrying a RequestID and the name of the recipe class to act on.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassClearChanges : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
	}
}
