/*
 * Response returning the current path of a recipe class as a string, with RequestID and
 * Authorized.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RGetCurrentRecipePath : IResponseCommand
    {
        #region IResponseCommand Members

        public string RequestID { get; set; }
        public bool Authorized { get; set; }

        #endregion

        public string CurrentPath { get; set; }
    }
}
