/*
 * Carries a received message object together with the connection it arrived on; both are set once
 * at construction and read-only afterwards.
 */
using System;

namespace RaldeRen.WebGateway
{
    public class HandleMessageEventArgs : EventArgs
    {
        public HandleMessageEventArgs( object message, WebGatewayConnection associatedConnection )
        {
            Message = message;
            AssociatedConnection = associatedConnection;
        }

        public object Message { get; private set; }
        public WebGatewayConnection AssociatedConnection { get; private set; }
    }
}
