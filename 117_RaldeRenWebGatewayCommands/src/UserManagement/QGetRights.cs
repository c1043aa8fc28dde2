/*
 * Request for several rights, selected by a list of their names.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	class QGetRights : IRequestCommand
	{
		public List<string> RightNames { get; set; }
		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion
	}
}
