/*
 * Request command carrying only a RequestID, with no other data.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
  public class QGetAllLoggingCategoriesWithEvents : IRequestCommand
  {
    public string RequestID { get; set; }
  }
}
