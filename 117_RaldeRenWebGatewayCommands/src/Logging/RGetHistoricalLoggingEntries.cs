/*
 * Response with only RequestID and Authorized; Authorized starts false because no constructor sets
 * it.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
  // ReSharper disable once InconsistentNaming
  internal class RGetHistoricalLoggingEntries : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }
  }
}
