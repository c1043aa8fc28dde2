/*
 * Response to removing a note, giving only a Success flag beyond RequestID and Authorized.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassRemoveNote : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public bool Success { get; set; }
	}
}
