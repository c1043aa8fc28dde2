/*
 * Response to a password change, carrying a ChangePasswordResult with the result text and password
 * compliance. Authorized stays false and Result null until they are set.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RChangePassword : IResponseCommand
	{
		public ChangePasswordResult Result { get; set; }


		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion
	}
}
