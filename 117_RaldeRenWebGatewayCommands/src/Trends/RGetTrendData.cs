/*
 * Response to a trend data request that carries a single result string. The constructor sets
 * Authorized to true, so a handler that refuses must clear it.
 */
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Trends
{
	class RGetTrendData : IResponseCommand
	{
		#region Implementation of IResponseCommand

		public bool Authorized { get; set; }

		#endregion

		#region Implementation of IRequestCommand

		public string RequestID { get; set; }

		public string Result { get; set; }

		#endregion
		public RGetTrendData()
		{
			Authorized = true;
		}
	}
}
