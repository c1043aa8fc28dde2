using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    /// <summary>
    /// A description of an OPC UA application.
    /// </summary>
    public class RemApplicationDescription
    {
        /// <summary>
        /// An URI of this OPC UA application.
        /// </summary>
        [Order(342)]
        public string ApplicationUri { get; set; }

        /// <summary>
        /// An URI for the product.
        /// </summary>
        [Order(344)]
        public string ProductUri { get; set; }

        /// <summary>
        /// A name of this OPC UA application.
        /// </summary>
        [Order(346)]
        public string ApplicationName { get; set; }

        /// <summary>
        /// An URI for the gateway server.
        /// </summary>
        [Order(348)]
        public string GatewayServerUri { get; set; }

        /// <summary>
        /// An URI for the discovery profile supported by the gateway 
        /// server.
        /// </summary>
        [Order(350)]
        public string DiscoveryProfileUri { get; set; }

        /// <summary>
        /// The URL of the discovery endpoints for this application.
        /// </summary>
        [Order(352)]
        public string[] DiscoveryUrls { get; set; }
    }
}
