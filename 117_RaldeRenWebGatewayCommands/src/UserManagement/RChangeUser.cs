/*
 * Response to changing a user, carrying a ChangeUserResult. No constructor runs any setup, so
 * Result is null and Authorized false until they are assigned.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RChangeUser : IResponseCommand
	{
		public ChangeUserResult Result { get; set; }


		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion
	}
}
