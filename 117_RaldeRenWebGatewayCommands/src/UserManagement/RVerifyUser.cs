/*
 * Response to a user verification with a plain string result. Authorized stays false unless a
 * handler sets it.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RVerifyUser : IResponseCommand
	{
		public string Result { get; set; }


		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion
	}
}
