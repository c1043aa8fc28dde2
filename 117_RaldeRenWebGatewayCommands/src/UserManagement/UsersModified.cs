using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Event pushed to clients after users change; it carries no RequestID because it answers no
	/// request.
	/// </summary>
	class UsersModified : ICommand
	{
		/// <summary>
		/// Gets or sets the users.
		/// </summary>
		/// <value>The users.</value>
		public List<UserInfo> Users { get; set; }

		/// <summary>
		/// Gets or sets the cause, which indicates the kind of modification.
		/// </summary>
		/// <value>The cause.</value>
		public string Cause { get; set; }
	}
}
