/*
 * Holds samples for an archive as a list of sample lists, next to a list of trend names and a
 * count. The outer list starts empty.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Trends
{
	class TrendData : ICommand
	{
		public string RequestID { get; set; }

		public string ArchiveName { get; set; }
		public List<string> TrendNames { get; set; }
		public int Count { get; set; }

		public List<List<DataSample>> Data { get; set; }
		public TrendData()
		{
			Data = new List<List<DataSample>>();
		}
	}
}
