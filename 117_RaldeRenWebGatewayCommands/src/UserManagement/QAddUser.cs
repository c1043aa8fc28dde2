/*
 * Request carrying one user definition to add, identified by a request ID.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QAddUser : IRequestCommand
	{

		public UserDefinition UserDefinition { get; set; }
		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
