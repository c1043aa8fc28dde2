/*
 * Response with RequestID, Authorized and a Result string; Authorized starts false.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
  internal class RLog: IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public string Result { get; set; }
  }
}
