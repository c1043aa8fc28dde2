/*
 * Response to setting a recipe path, reporting the outcome as a Result string rather than a flag.
 */
namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RSetCurrentRecipePath : IResponseCommand
    {
        #region IResponseCommand Members

        public string RequestID { get; set; }
        public bool Authorized { get; set; }

        #endregion

        public string Result { get; set; }
    }
}
