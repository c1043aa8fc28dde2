/*
 * Request command carrying only a RequestID, with no other data.
 */
namespace RaldeRen.WebGateway.Commands.Alarms
{
  internal class CloseHistoricalAlarmsStream : IRequestCommand
  {
    public string RequestID { get; set; }
  }
}
