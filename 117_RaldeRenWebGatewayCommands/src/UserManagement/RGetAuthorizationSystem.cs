/*
 * Response naming the authorization system as a string. Authorized starts false because no
 * constructor sets it, unlike the trend responses.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RGetAuthorizationSystem : IResponseCommand
	{
		public string AuthorizationSystem { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion
	}
}
