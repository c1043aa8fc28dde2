using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Trends
{
	/// <summary>
	/// Archives starts empty so a request without an archive list deserializes to zero archives,
	/// not null.
	/// </summary>
	class QGetTrends : IRequestCommand
	{
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }
		/// <summary>
		/// list of all archives
		/// </summary>
		public List<ArchiveName> Archives { get; set; }
		public QGetTrends()
		{
			Archives = new List<ArchiveName>();
		}
	}
}
