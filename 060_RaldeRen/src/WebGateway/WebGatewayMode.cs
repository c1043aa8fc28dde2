using System;

namespace RaldeRen.WebGateway
{
    /// <summary>
    /// The obsolete members are marked as errors, so any code that uses them fails to compile; only
    /// None and WebSocket remain usable.
    /// </summary>
    public enum WebGatewayMode
    {
        None = 0,
        WebSocket = 1,
        [Obsolete("Not supported anymore.", true)] WebSocketPlusHttp = 2,
        [Obsolete("Not supported anymore.", true)] Azure = 3,

        /// <summary>
        /// The gateway as a WebSocket server, as the gateway programs name it.
        /// </summary>
        Server = WebSocket,
        WebProjectionGateway = WebSocket,
    }
}
