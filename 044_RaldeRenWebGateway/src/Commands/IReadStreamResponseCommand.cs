/*
 * Response command contract that adds a read-only long Position to the inherited response members.
 */
namespace RaldeRen.WebGateway.Commands
{
  public interface IReadStreamResponseCommand : IResponseCommand
  {
      long Position { get; }
  }
}
