using RaldeRen.WebGateway.Commands;

namespace RaldeRen.WebGateway.Commands.Trends
{
	/// <summary>
	/// Request without parameters for all archives and their trends.
	/// </summary>
	public class QGetAllTrends : IRequestCommand
	{
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }
	}
}
