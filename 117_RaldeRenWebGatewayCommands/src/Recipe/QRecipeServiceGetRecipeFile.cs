/*
 * Request naming a recipe class and a file in it through RecipeFileName, tagged with a RequestID.
 */
using RaldeRen.WebGateway;


namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeServiceGetRecipeFile : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public string RecipeFileName { get; set; }

	}
}
