using System;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Machine and port of a lost connection.
    /// </summary>
    public class DisconnectedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the machine the connection has been lost to.
        /// </summary>
        public string Machine { get; set; }
        /// <summary>
        /// Gets or sets the port number of the connection that has been lost.
        /// </summary>
        public int Port { get; set; }
    }
}
