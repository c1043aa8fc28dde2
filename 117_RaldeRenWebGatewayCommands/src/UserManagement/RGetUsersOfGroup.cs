/*
 * Response listing the users of a requested group as UserInfo objects. The list is not created
 * here, so it stays null until assigned, and Authorized starts false.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class RGetUsersOfGroup : IResponseCommand
	{
		public List<UserInfo> UserInfos { get; set; }

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }
		#endregion

	}
}
