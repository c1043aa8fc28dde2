/*
 * Response carrying RequestID and a Result string; the constructor sets Authorized to true by
 * default.
 */
namespace RaldeRen.WebGateway.Commands.Alarms
{
  public class RGetCurrentAlarms : IResponseCommand
  {
    public string RequestID { get; set; }

    public string Result { get; set; }

    public bool Authorized { get; set; }

    public RGetCurrentAlarms()
    {
      this.Authorized = true;
    }

  }
}
