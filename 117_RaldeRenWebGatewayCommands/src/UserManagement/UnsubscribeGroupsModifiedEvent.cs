namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Command to unsubscribe the "User Groups Modified" event.
	/// </summary>
	public class UnsubscribeGroupsModifiedEvent : ICommand
	{
	}
}
