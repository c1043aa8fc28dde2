/*
 * Request for one user group, selected by its group name.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QGetUserGroup: IRequestCommand
	{
		public string GroupName { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
