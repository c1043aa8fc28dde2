/*
 * Request carrying a category name, an event name and the log text, under one RequestID.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
  internal class QLog : IRequestCommand
  {
    public string RequestID { get; set; }

    public string CategoryName { get; set; }

    public string EventName { get; set; }

    public string LogText { get; set; }
  }
}
