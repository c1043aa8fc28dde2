/*
 * Response to adding a user, carrying an AddUserResult with the result text and compliance
 * details. Authorized stays false and Result null until they are set.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RAddUser : IResponseCommand
	{
		public AddUserResult Result { get; set; }


		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion
	}
}
