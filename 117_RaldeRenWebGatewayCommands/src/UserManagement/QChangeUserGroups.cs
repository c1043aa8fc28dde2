/*
 * Request carrying a list of user groups to change, identified by a request ID.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QChangeUserGroups : IRequestCommand
	{
		public List<UserGroup> UserGroups { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
