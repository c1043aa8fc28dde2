/*
 * Pairs a message security mode with a session security policy; a new instance starts as Invalid
 * with policy None.
 */
namespace RaldeRen.Runtime.OpcUa.Configuration
{
    using NetCommands;
    public class SecurityPolicy
    {
        [Order(8)]
        public MessageSecurityMode SecurityMode { get; set; }

        [Order(11)]
        public SessionSecurityPolicy Policy { get; set; }
    }
}
