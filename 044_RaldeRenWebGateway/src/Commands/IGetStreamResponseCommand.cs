/*
 * Response command contract that adds a settable Length to the inherited response members.
 */
using System.IO.Pipes;
using System.Net.WebSockets;

namespace RaldeRen.WebGateway.Commands
{
  public interface IGetStreamResponseCommand : IResponseCommand
  {
     long Length { get; set; }
  }
}
