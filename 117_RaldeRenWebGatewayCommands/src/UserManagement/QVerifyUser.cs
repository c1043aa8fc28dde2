/*
 * Request to verify a user, carrying a user name, a password and a code.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QVerifyUser : IRequestCommand
	{
		public string UserName { get; set; }
		public string Password { get; set; }
		public string Code { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
