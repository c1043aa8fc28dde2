/*
 * Response to a file deletion that reports its outcome as a Result string, not a boolean.
 */
using RaldeRen.WebGateway;


namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassDeleteFile : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public string Result { get; set; }
	}
}
