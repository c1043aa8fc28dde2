/*
 * Response to setting default values, reporting the outcome through a single RecipeActionResult,
 * with RequestID and Authorized.
 */
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RSetRecipeDefaultValues : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public RecipeActionResult Result { get; set; }

	}
}
