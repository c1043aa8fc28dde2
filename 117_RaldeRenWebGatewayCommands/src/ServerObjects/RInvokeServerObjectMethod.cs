/*
 * Response to invoking a server object method, returning a Result string and an untyped object
 * Value.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class RInvokeServerObjectMethod : IResponseCommand
    {
        #region IResponseCommand Members

        public string RequestID { get; set; }
        public bool Authorized { get; set; }
        public string Result { get; set; }

        #endregion

        public object Value { get; set; }

    }

}
