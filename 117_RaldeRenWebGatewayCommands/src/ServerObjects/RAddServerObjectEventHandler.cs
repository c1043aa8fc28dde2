
/*
 * Response payload with the RequestID, an Authorized flag and a string Result.
 */
namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class RAddServerObjectEventHandler : IResponseCommand
    {
        public string RequestID { get; set; }
        public bool Authorized { get; set; }
        public string Result { get; set; }
    }
}
