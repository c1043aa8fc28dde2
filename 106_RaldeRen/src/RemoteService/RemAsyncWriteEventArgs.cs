using System;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Event-args for asyncronous write-operations.
  /// </summary>
  public class RemAsyncWriteEventArgs : EventArgs
  {
    /// <summary>
    /// The ticket which is returned to the started write operation.
    /// </summary>
    public int Ticket { get; set; }


    /// <summary>
    /// TRUE if the write operation was successful
    /// </summary>
    public bool Success { get; set; }


    /// <summary>
    /// the variable error codes
    /// </summary>
    public RemVariableErrorCode[] ErrorHandles { get; set; }
    }
}
