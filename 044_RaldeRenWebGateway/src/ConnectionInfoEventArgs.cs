/*
 * Event arguments with the same three fields as WebGatewayConnectionInfo, but CreationTime stays
 * DateTime.MinValue unless it is set.
 */
using System;

namespace RaldeRen.WebGateway
{
    public class ConnectionInfoEventArgs : EventArgs
    {
        public DateTime CreationTime { get; set; }
        public string ClientIPAddress { get; set; }
        public int Id { get; set; }
    }
}
