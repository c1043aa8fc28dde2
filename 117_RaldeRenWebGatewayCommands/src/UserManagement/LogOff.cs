namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Command which can be sent from web client to log off a user.
	/// </summary>
	public class LogOff : ICommand
	{
	}
}
