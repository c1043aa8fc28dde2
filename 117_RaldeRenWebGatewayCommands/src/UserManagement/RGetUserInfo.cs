/*
 * Response carrying one UserInfo. The info stays null and Authorized false until a handler sets
 * them, because no constructor initializes either.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RGetUserInfo : IResponseCommand
	{
		public UserInfo UserInfo { get; set; }


		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion
	}
}
