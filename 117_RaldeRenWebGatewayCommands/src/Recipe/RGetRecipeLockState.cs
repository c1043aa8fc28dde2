/*
 * Response reporting the lock state as text together with a Count integer, plus RequestID and
 * Authorized.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RGetRecipeLockState : IResponseCommand
    {
        #region IResponseCommand Members

        public string RequestID { get; set; }
        public bool Authorized { get; set; }

        #endregion

        public string State { get; set; }
        public int Count { get; set; }
    }
}
