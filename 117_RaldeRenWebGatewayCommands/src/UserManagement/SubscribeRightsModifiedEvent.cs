namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Command to subscribe the "Rights Modified" event.
	/// </summary>
	public class SubscribeRightsModifiedEvent : ICommand
	{
	}
}
