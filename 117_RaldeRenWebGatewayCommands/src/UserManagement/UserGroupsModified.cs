using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Event pushed to clients after user groups change; it carries no RequestID because it answers
	/// no request.
	/// </summary>
	class UserGroupsModified : ICommand
	{
		/// <summary>
		/// Gets or sets the user groups.
		/// </summary>
		/// <value>The user groups.</value>
		public List<UserGroup> Groups { get; set; }

		/// <summary>
		/// Gets or sets the cause, which indicates the kind of modification.
		/// </summary>
		/// <value>The cause.</value>
		public string Cause { get; set; }
	}
}
