/*
 * Like the buffer load request, but the file field is named RecipeFileName rather than FileName.
 * It also carries a Normalized flag.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassLoadFromFileToProcess : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public string RecipeFileName { get; set; }
		public bool Normalized { get; set; }
	}
}
