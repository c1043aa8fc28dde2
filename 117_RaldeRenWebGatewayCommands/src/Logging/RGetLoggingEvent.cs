/*
 * Response with RequestID, Authorized and one LoggingEvent, which stays null until assigned.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Logging
{
  internal class RGetLoggingEvent : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public LoggingEvent Event { get; set; }
  }
}
