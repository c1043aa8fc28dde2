using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Trends
{
	class QInitializeTrends : IRequestCommand
	{
		public string RequestID { get; set; }

		/// <summary>
		/// archive to query
		/// </summary>
		public string Archive { get; set; }

		public List<DesiredTrend> DesiredTrends { get; set; }

		/// <summary>
		/// define method with which the historical data is retrieved. If it it true RemGetRow is used on the server to acquire historycal data
		/// otherwise RemGetNew is used.
		/// </summary>
		public bool UseNewTrendMethod { get; set; }

		public QInitializeTrends()
		{
			// Starts empty so a request naming no trends is not null.
			DesiredTrends = new List<DesiredTrend>();
		}
	}
}
