/*
 * Response carrying one UserGroup. The group stays null and Authorized false until a handler sets
 * them, because no constructor initializes either.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RGetUserGroup : IResponseCommand
	{
		public UserGroup UserGroup { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion
	}
}
