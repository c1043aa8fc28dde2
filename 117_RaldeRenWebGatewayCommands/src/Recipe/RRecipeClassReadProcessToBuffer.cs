/*
 * Response to reading process values into the buffer; the outcome arrives as a RecipeActionResult.
 */
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassReadProcessToBuffer : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public RecipeActionResult Result { get; set; }
	}
}
