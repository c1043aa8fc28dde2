/*
 * Request to save a recipe class buffer to a named file with a description. ForceReplace and
 * Normalized are plain flags that stay false unless set.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassSaveToFileFromBuffer : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public string FileName { get; set; }
		public string Description { get; set; }
		public bool ForceReplace { get; set; }
		public bool Normalized { get; set; }
	}
}
