/*
 * Request asking whether a file name exists for the given recipe class, identified by RequestID.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QIsExistingRecipeFile : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public string FileName { get; set; }
	}
}
