/*
 * Response to removing a server object event handler, with only a Result string beyond RequestID
 * and Authorized.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class RRemoveServerObjectEventHandler : IResponseCommand
    {
        #region IResponseCommand Members

        public string RequestID { get; set; }
        public bool Authorized { get; set; }
        public string Result { get; set; }

        #endregion

    }

}
