/*
 * Request that removes a note from a recipe class by its integer ID, the kind of ID the add-note
 * reply returns.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassRemoveNote : IRequestCommand
    {

        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public int ID { get; set; }
	}
}
