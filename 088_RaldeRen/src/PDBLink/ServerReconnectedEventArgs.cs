using System;

namespace RaldeRen.PDBLink
{
  /// <summary>
  /// Event arguments for the reconnect event
  /// </summary>
  public class ServerReconnectedEventArgs : EventArgs
  {
    /// <summary>
    /// Name of server we are reconnected to
    /// </summary>
    public string ServerName { get; set; }

    /// <summary>
    /// Timestamp of reconnect
    /// </summary>
    public DateTime Timestamp { get; set; }

    /// <summary>
    /// true if this is the first time we connected to the server
    /// </summary>
    public bool FirstConnect { get; set; }
  }
}
