/*
 * Request carrying a list of rights to add, identified by a request ID.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QAddRights : IRequestCommand
	{
		public List<Right> Rights { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
