/*
 * Response carrying RequestID and a Result string; the constructor sets Authorized to true by
 * default.
 */
namespace RaldeRen.WebGateway.Commands.Alarms
{
  internal class RGetHistoricalAlarms : IResponseCommand
  {
    public string Result { get; set; }

    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public RGetHistoricalAlarms()
    {
      this.Authorized = true;
    }
  }
}
