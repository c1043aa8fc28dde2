/*
 * Request to remove users, given only by their user names and not as full definitions.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QRemoveUsers : IRequestCommand
	{
		public List<string> UserNames { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
