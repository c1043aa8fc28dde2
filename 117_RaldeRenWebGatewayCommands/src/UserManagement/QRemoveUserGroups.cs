/*
 * Request to remove user groups, given only by their names and not as full groups.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QRemoveUserGroups : IRequestCommand
	{
		public List<string> GroupNames { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
