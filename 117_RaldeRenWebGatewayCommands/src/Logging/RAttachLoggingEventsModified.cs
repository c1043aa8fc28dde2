/*
 * Response with RequestID, Authorized and Success; both flags start false with no constructor.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
  internal class RAttachLoggingEventsModified : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public bool Success { get; set; }
  }
}
