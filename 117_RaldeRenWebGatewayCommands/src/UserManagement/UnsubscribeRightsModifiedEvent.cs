namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Command to unsubscribe the "Rights Modified" event.
	/// </summary>
	public class UnsubscribeRightsModifiedEvent : ICommand
	{
	}
}
