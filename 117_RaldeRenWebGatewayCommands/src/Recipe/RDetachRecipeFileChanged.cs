/*
 * Response carrying only the RequestID it answers and an Authorized flag, with no result data.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RDetachRecipeFileChanged : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion
    }


}
