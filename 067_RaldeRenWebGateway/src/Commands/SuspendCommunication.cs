/*
 * Client command that stops outgoing traffic until the next incoming message resumes it.
 */
namespace RaldeRen.WebGateway.Commands
{
	class SuspendCommunication : ICommand
    {
	}
}
