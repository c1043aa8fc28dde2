/*
 * Command without payload that ends a suspension; the gateway may send it even before logon.
 */
namespace RaldeRen.WebGateway.Commands
{
	class ResumeCommunication : ICommand
	{
	}
}
