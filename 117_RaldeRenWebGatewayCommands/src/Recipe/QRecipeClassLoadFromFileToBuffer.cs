/*
 * Request to load a named recipe file of a class into the buffer, with a Normalized flag. The
 * reply carries a RecipeActionResult.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassLoadFromFileToBuffer : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public string FileName { get; set; }
		public bool Normalized { get; set; }
	}
}
