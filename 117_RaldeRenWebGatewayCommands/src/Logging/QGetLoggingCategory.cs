/*
 * Request naming one logging category by CategoryFullName, along with a RequestID.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
  internal class QGetLoggingCategory : IRequestCommand
  {
    public string RequestID { get; set; }

    public string CategoryFullName { get; set; }
  }
}
