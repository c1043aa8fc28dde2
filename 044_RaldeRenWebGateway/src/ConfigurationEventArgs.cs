/*
 * Event arguments that carry one RemWebGatewayConfiguration, which the raiser sets.
 */
using System;

namespace RaldeRen.WebGateway
{
    public class ConfigurationEventArgs : EventArgs
    {
        public RemWebGatewayConfiguration Configuration { get; set; }
    }
}
