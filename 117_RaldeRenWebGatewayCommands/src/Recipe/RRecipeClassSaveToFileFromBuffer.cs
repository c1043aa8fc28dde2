/*
 * Response to saving the buffer to a file, with the outcome held in a RecipeActionResult.
 */
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassSaveToFileFromBuffer : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public RecipeActionResult Result { get; set; }
	}
}
