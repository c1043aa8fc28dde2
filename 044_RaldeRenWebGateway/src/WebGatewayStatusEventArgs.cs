/*
 * Event arguments that carry one WebGatewayServiceStatus for StatusChanged listeners.
 */
using System;
using RaldeRen.WebGateway.Services;

namespace RaldeRen.WebGateway
{
    public class WebGatewayStatusEventArgs : EventArgs
    {
        public WebGatewayServiceStatus Status { get; set; }
    }
}
