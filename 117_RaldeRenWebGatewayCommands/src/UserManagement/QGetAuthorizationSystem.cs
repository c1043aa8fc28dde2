/*
 * Request with no payload besides its ID, asking for the authorization system.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QGetAuthorizationSystem : IRequestCommand
	{

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
