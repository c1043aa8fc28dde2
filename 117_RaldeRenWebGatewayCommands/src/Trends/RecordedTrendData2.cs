/*
 * Pushes newly recorded samples for one archive. Each entry gives a trend name, one new sample and
 * a RemoveOldestSample flag. The entry list has a private setter and starts empty, so callers add
 * to it rather than replace it.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Trends
{
	class RecordedTrendData2 : ICommand
	{

		public class SingleRecordedTrendData2 : ICommand
		{

			public string TrendName { get; set; }

			public DataSample NewDataSample { get; set; }

			public bool RemoveOldestSample { get; set; }


		}

		public string RequestID { get; set; }
		public string ArchiveName { get; set; }
		public List<SingleRecordedTrendData2> Data { get; private set; }

		public RecordedTrendData2()
		{
			Data = new List<SingleRecordedTrendData2>();
		}
	}
}
