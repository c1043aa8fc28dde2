/*
 * Request command contract that adds a read-only long Position and int Count to the inherited
 * RequestID.
 */
namespace RaldeRen.WebGateway.Commands
{
	public interface IReadStreamRequestCommand : IRequestCommand
	{
		long Position { get; }
		int Count { get; }
	}
}
