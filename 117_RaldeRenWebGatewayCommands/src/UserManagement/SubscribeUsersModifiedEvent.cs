namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Command to subscribe the "Users Modified" event.
	/// </summary>
	public class SubscribeUsersModifiedEvent : ICommand
	{
	}
}
