/*
 * Response carrying a list of user groups. The list is not created here and stays null until
 * assigned, and Authorized starts false.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RGetUserGroups : IResponseCommand
	{
		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }

		#endregion

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
		public List<UserGroup> UserGroups { get; set; }
	}
}
