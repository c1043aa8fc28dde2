using System;

namespace RaldeRen.PDBLink
{
  /// <summary>
  /// Arguments for event that client lost connection to server
  /// </summary>
  public class DisconnectedEventArgs : EventArgs
  {
    /// <summary>
    /// Machine the server resides on. This can be empty if it is a local
    /// server 
    /// </summary>
    public string Machine { get; set; }

    /// <summary>
    /// Port number of the server, ignored if we are using a named pipe
    /// connection
    /// </summary>
    public int Port { get; set; }
  }
}
