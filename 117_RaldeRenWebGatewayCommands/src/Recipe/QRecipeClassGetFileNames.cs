/*
 * Request naming a recipe class; the reply returns that class name with a list of file names.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassGetFileNames : IRequestCommand
    {
		#region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
	}
}
