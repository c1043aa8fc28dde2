
/*
 * Request payload carrying a full interface name and a RequestID.
 */
namespace RaldeRen.WebGateway.Commands.ServerObjects
{
    internal class QConnectToServerObject : IRequestCommand
    {
        public string RequestID { get; set; }
        public string FullInterfaceName { get; set; }
    }
}
