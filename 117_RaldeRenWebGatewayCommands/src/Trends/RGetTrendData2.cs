/*
 * Same as RGetTrendData, including starting authorized; only the type differs.
 */
namespace RaldeRen.WebGateway.Commands.Trends
{
	class RGetTrendData2 : RGetTrendData
	{
		public RGetTrendData2()
		{
		}
	}
}
