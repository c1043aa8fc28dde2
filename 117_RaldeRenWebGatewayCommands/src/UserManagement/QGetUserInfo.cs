/*
 * Request for one user's information, selected by user name.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QGetUserInfo : IRequestCommand
	{
		public string UserName { get; set; }
		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
