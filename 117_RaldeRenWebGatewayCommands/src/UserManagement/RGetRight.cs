/*
 * Response carrying a single Right. Both Right and Authorized keep their defaults, null and false,
 * until a handler assigns them.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RGetRight : IResponseCommand
	{
		public Right Right { get; set; }


		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion
	}
}
