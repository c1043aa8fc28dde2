
/*
 * Response payload that reports authorization and success separately, plus a string Result,
 * matched by RequestID.
 */
namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class RConnectToServerObject : IResponseCommand
    {
        public string RequestID { get; set; }
        public bool Authorized { get; set; }
        public bool Succeeded { get; set; }
        public string Result { get; set; }
    }
}
