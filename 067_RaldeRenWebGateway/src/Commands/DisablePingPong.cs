/*
 * Command without payload that stops the ping-pong silence check for its connection.
 */
namespace RaldeRen.WebGateway.Commands
{
	class DisablePingPong : ICommand
    {
	}
}
