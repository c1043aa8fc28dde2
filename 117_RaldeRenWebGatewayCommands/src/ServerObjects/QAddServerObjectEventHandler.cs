
/*
 * Request payload naming an event by EventName and tagged with a RequestID.
 */
namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class QAddServerObjectEventHandler : IRequestCommand
    {
        public string RequestID { get; set; }
        public string EventName { get; set; }
    }
}
