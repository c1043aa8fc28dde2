/*
 * Request naming a recipe class and one of its files by FileName, tagged with a RequestID.
 */
namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassDeleteFile : IRequestCommand
    {
       

		#region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public string FileName { get; set; }
	}
}
