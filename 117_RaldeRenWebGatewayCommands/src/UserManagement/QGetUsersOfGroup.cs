/*
 * Request for the users of the group named in GroupName.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QGetUsersOfGroup : IRequestCommand
	{
		public string GroupName { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
