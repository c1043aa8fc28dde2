using System;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Ticket matches this event to the asynchronous read that was started. VariableValues should be
  /// read only when Success is true.
  /// </summary>
  public class RemAsyncReadEventArgs : EventArgs
  {
    /// <summary>
    /// TRUE if the read operation was successful
    /// </summary>
    public bool Success { get; set; }

    /// <summary>
    /// the variable value array
    /// </summary>
    public RemVariableValue[] VariableValues { get; set; }


    /// <summary>
    /// the tick value from the start of async read
    /// </summary>
    public int Ticket { get; set; }
  }
}
