/*
 * Request command carrying only a RequestID, with no other data.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
  internal class QGetLoggingCategories : IRequestCommand
  {
    public string RequestID { get; set; }
  }
}
