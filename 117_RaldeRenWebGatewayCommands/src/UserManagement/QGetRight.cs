/*
 * Request for one right, selected by its name.
 */
namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QGetRight : IRequestCommand
	{
		public string RightName { get; set; }
		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
