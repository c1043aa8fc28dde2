/*
 * Response to trend initialization, carrying the archive name, an overall result string and a list
 * of per-trend results. The constructor sets Authorized to true and starts that list empty for
 * handlers to fill.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Trends
{
	class RInitializeTrends : IResponseCommand
	{
		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }

		#endregion

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		#endregion

		public string Archive { get; set; }

		public string Result { get; set; }
		public List<DesiredTrendResult> DesiredTrendResults { get; set; }

		public RInitializeTrends()
		{
			Authorized = true;
			DesiredTrendResults = new List<DesiredTrendResult>();
		}
	}
}
