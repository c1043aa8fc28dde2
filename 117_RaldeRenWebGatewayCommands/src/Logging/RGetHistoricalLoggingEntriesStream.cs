/*
 * Stream response with Result text and a long Length; Authorized starts false because no
 * constructor sets it.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
  public class RGetHistoricalLoggingEntriesStream : IGetStreamResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public string Result { get; set; }

    public long Length { get; set; }
  }
}
