/*
 * Adds Authorized, which starts false, and a long Position to HistoricalLoggingEntries.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
  public class RReadHistoricalLoggingEntriesStream : HistoricalLoggingEntries, IResponseCommand
  {
    public bool Authorized { get; set; }

    public long Position { get; set; }
  }
}
