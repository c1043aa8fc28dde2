/*
 * Response to clearing notes, with a Success flag in addition to RequestID and Authorized.
 */
using RaldeRen.WebGateway;


namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassClearNotes : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public bool Success { get; set; }
	}
}
