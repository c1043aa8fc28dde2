/*
 * Request with only a RequestID; the reply reports a single success flag.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeServiceUnlockAll : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }
	
		#endregion
    }
}
