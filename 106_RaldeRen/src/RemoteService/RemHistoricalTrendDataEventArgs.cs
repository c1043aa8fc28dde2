using System;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// From and To are typed as object. To lies 1 ms after the last value, so the range is half-open:
  /// [From, To).
  /// </summary>
  public class RemHistoricalTrendDataEventArgs : EventArgs
  {
    /// <summary>
    /// the name of the archive
    /// </summary>
    public string Archive { get; set; }

    /// <summary>
    /// The read values
    /// </summary>
    public RemTrendData[] Data { get; set; }


    /// <summary>
    /// the ticket returned by the read operation
    /// </summary>
    public int Ticket { get; set; }

    /// <summary>
    /// the file name in case the export is not copied to the client
    /// </summary>
    public string File { get; set; }

    /// <summary>
    /// The timestamp of the first value in the archive.
    /// </summary>
    public object From { get; set; }

    /// <summary>
    /// The timestamp one millisecond behind the last value in the archive.
    /// </summary>
    public object To { get; set; }
  }
}
