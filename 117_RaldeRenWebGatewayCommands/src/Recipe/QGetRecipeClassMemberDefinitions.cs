/*
 * Request naming one recipe class by RecipeClassName, paired with a RequestID; no other parameters
 * are sent.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QGetRecipeClassMemberDefinitions : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
	}
}
