/*
 * Adds Authorized, which starts false, and a long Position to HistoricalAlarms.
 */
namespace RaldeRen.WebGateway.Commands.Alarms
{
  public class RReadHistoricalAlarmsStream : HistoricalAlarms, IResponseCommand
  {
    public bool Authorized { get; set; }

    public long Position { get; set; }
  }
}
