/*
 * Envelope for every message in both directions: cmd holds the command type name used for routing,
 * and val holds the inner command serialized separately.
 */
namespace RaldeRen.WebGateway.Commands
{
	class Command : ICommand
	{
		public Command()
		{
		}

		public Command(string commandName, string serializedCommand)
		{
			cmd = commandName;
			val = serializedCommand;
		}
		public string cmd { get; set; }
		public string val { get; set; }
	}
}
