using RaldeRen.WebGateway.Commands.Subclasses;
using ArchiveName = RaldeRen.WebGateway.Commands.Subclasses.ArchiveName;

namespace RaldeRen.WebGateway.Commands.Trends
{
	class QGetTrendData : IRequestCommand
	{
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }


		/// <summary>
		/// MinTime and MaxTime bound the queried interval; MaxSamples limits how many samples are
		/// returned.
		/// </summary>
		public long MinTime { get; set; }


		public long MaxTime { get; set; }


		public int MaxSamples { get; set; }
	}
}
