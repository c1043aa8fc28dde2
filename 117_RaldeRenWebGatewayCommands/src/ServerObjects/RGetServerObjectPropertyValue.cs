/*
 * Response to reading a server object property: a Result string and the value typed as object,
 * plus Authorized.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class RGetServerObjectPropertyValue : IResponseCommand
    {
        #region IResponseCommand Members

        public string RequestID { get; set; }
        public bool Authorized { get; set; }
        public string Result { get; set; }

        #endregion

        public object Value { get; set; }

    }
}
