/*
 * Request with no payload besides its ID, asking for the user groups.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QGetUserGroups : IRequestCommand
	{

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
