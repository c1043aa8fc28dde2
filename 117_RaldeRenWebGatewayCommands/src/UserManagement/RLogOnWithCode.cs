/*
 * Response to a log on with a code, carrying a LogOnResult. Result stays null and Authorized false
 * until a handler sets them.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RLogOnWithCode : IResponseCommand
	{
		public LogOnResult Result { get; set; }


		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion
	}
}
