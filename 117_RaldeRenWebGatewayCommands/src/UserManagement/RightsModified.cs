using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Event pushed to clients after rights change; it carries no RequestID because it answers no
	/// request.
	/// </summary>
	class RightsModified : ICommand
	{
		/// <summary>
		/// Gets or sets the rights.
		/// </summary>
		/// <value>The rights.</value>
		public List<Right> Rights { get; set; }

		/// <summary>
		/// Gets or sets the cause, which indicates the kind of modification.
		/// </summary>
		/// <value>The cause.</value>
		public string Cause { get; set; }
	}
}
