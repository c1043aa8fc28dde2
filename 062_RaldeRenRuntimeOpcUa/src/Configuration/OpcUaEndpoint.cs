using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa.Configuration
{
    /// <summary>
    /// The endpoint configuration.
    /// </summary>
    public class OpcUaEndpoint
    {
        /// <summary>
        /// A port the endpoint is running on.
        /// </summary>
        [Order(7)]
        public int Port { get; set; }

        /// <summary>
        /// A type of the endpoint.
        /// </summary>
        [Order(9)]
        public OpcUaEndpointType Type { get; set; }
    }
}
