/*
 * Carries historical samples for one archive, grouped per trend: each inner entry names a trend
 * and holds its samples. Both constructors start their lists empty, so callers can add straight
 * away.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Trends
{
	class HistoricalTrendData2 : ICommand
	{
		public class SingleTrendData2 : ICommand
		{
			public string TrendName { get; set; }

			public List<DataSample> Data { get; set; }

			public SingleTrendData2()
			{
				Data = new List<DataSample>();
			}
		}

		public string RequestID { get; set; }
		public string ArchiveName { get; set; }
		public List<SingleTrendData2> Data { get; set; }
		public HistoricalTrendData2()
		{
			Data = new List<SingleTrendData2>();
		}
	}
}
