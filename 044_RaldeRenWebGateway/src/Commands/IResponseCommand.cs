/*
 * Response contract that inherits RequestID from the request contract and adds a settable
 * Authorized flag.
 */
namespace RaldeRen.WebGateway.Commands
{
	public interface IResponseCommand : IRequestCommand 
	{
		bool Authorized { get; set; }
	}
}
