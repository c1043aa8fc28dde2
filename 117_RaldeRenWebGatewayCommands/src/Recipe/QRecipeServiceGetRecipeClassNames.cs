/*
 * Request with only a RequestID; the reply holds a list of recipe class names.
 */
using RaldeRen.WebGateway;


namespace RaldeRen.WebGateway.Commands.Recipe
{
    public class QRecipeServiceGetRecipeClassNames : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion
	}
}
