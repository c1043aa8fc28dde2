/*
 * Request giving a recipe class and the new path to set; the reply returns a result string.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QSetCurrentRecipePath : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public string NewPath { get; set; }
	}
}
