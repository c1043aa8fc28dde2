/*
 * Response carrying a list of users as UserInfo objects. The list stays null until assigned, and
 * Authorized starts false.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RGetUsers : IResponseCommand
	{
		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }

		#endregion

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
		public List<UserInfo> Users { get; set; }
	}
}
