/*
 * Request carrying a RequestID and the recipe class name whose current path is wanted.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QGetCurrentRecipePath : IRequestCommand
    {
        #region IRequestCommand Members

        public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
	}
}
