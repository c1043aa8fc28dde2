/*
 * Response to loading a file into the process, reporting its outcome through a RecipeActionResult.
 */
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassLoadFromFileToProcess : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public RecipeActionResult Result { get; set; }
	}
}
