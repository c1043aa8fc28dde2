/*
 * Response with RequestID, Authorized and one LoggingCategory, which stays null until assigned.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Logging
{
  internal class RGetLoggingCategory : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public LoggingCategory Category { get; set; }
  }
}
