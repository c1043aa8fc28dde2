/*
 * Request to remove rights, given only by their names and not as full definitions.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QRemoveRights : IRequestCommand
	{
		public List<string> RightNames { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
