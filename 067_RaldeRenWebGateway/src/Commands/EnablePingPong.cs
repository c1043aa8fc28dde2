/*
 * Command without payload that turns the ping-pong check back on and restarts the silence clock.
 */
namespace RaldeRen.WebGateway.Commands
{
	class EnablePingPong : ICommand
	{
	}
}
