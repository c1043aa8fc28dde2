/*
 * Request naming one logging event by EventFullName, along with a RequestID.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
  internal class QGetLoggingEvent : IRequestCommand
  {
    public string RequestID { get; set; }

    public string EventFullName { get; set; }
  }
}
