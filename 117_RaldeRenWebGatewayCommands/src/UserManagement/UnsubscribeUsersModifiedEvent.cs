namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Command to unsubscribe the "Users Modified" event.
	/// </summary>
	public class UnsubscribeUsersModifiedEvent : ICommand
	{
	}
}
