namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Command to subscribe the "User Groups Modified" event.
	/// </summary>
	public class SubscribeUserGroupsModifiedEvent : ICommand
	{
	}
}
