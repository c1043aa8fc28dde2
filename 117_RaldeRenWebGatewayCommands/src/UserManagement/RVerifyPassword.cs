/*
 * Response to a password verification, carrying a VerifyPasswordResult. Result stays null and
 * Authorized false until a handler assigns them.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RVerifyPassword : IResponseCommand
	{
		public VerifyPasswordResult Result { get; set; }


		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion
	}
}
