/*
 * Response to setting a server object property; it returns a Result string but no value.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class RSetServerObjectPropertyValue : IResponseCommand
    {
        #region IResponseCommand Members

        public string RequestID { get; set; }
        public bool Authorized { get; set; }
        public string Result { get; set; }

        #endregion

    }

}
