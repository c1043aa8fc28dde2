
/*
 * Payload with RequestID, an Authorized flag and an EventName, declared as a response command.
 */
namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class QRemoveServerObjectEventHandler : IResponseCommand
    {
        public string RequestID { get; set; }
        public bool Authorized { get; set; }
        public string EventName { get; set; }
    }
}
