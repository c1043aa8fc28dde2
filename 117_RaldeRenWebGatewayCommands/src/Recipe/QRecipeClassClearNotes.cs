/*
 * Request naming one recipe class through RecipeClassName, with the usual RequestID and nothing
 * else.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassClearNotes : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
	}
}
