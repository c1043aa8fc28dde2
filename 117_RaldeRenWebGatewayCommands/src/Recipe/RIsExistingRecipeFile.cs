/*
 * Response with an Exists flag telling whether the requested file was found, plus Authorized.
 */
namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RIsExistingRecipeFile : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public bool Exists { get; set; }
	}
}
