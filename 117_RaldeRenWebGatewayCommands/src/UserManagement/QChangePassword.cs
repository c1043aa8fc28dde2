/*
 * Request to change a password, carrying the user name and both the old and the new password.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QChangePassword : IRequestCommand
	{
		public string UserName { get; set; }
		public string NewPassword { get; set; }
		public string OldPassword { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
