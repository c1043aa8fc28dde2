/*
 * Request with no payload besides its ID, asking for the users.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QGetUsers: IRequestCommand
	{

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
