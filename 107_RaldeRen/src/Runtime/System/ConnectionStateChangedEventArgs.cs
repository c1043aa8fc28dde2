/*
 * Event data pairing a server name with that server's new connection state.
 */
using System;

namespace RaldeRen.Runtime.System
{
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public string Server { get; set; }

        public ConnectionState State { get; set; }
    }
}
