/*
 * Stream read request: a RequestID, a long Position and an int Count.
 */
namespace RaldeRen.WebGateway.Commands.Alarms
{
  public class QReadHistoricalAlarmsStream : IReadStreamRequestCommand
  {
    public string RequestID { get; set; }

    public long Position { get; set; }

    public int Count { get; set; }
  }
}
