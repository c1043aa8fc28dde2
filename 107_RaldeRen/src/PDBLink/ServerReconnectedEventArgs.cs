using System;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// FirstConnect separates the first connection from a later reconnect.
    /// </summary>
    public class ServerReconnectedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the name of the reconnected server.
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [first connect].
        /// </summary>
        public bool FirstConnect { get; set; }
    }
}
