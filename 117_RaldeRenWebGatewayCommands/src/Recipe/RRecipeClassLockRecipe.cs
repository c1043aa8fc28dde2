/*
 * Response to a lock request, reporting a Success flag beside RequestID and Authorized.
 */
using RaldeRen.WebGateway;


namespace RaldeRen.WebGateway.Commands.Recipe
{
    public class RRecipeClassLockRecipe : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public bool Success { get; set; }
	}
}
