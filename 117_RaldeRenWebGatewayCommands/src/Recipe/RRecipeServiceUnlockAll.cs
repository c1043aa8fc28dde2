/*
 * Response to an unlock-all request, with a single Success flag beside RequestID and Authorized.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeServiceUnlockAll : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public bool Success { get; set; }
	}
}
