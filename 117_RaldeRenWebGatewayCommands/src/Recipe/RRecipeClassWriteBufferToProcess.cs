/*
 * Response to writing the buffer to the process, reporting the outcome as a RecipeActionResult
 * object.
 */
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassWriteBufferToProcess : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public RecipeActionResult Result { get; set; }
	}
}
