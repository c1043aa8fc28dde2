/*
 * Command that carries only the text of an error message.
 */
namespace RaldeRen.WebGateway.Commands
{
	class SerializationError : ICommand
    {
		public string ErrorMessage { get; set; }
	}
}
