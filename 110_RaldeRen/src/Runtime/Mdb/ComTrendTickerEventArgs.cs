/*
 * Serializable event data for a trend ticker notice: archive, trend, integer event code and two
 * parameters.
 */
using System;

namespace RaldeRen.Runtime.Mdb {

	[Serializable]
	public class ComTrendTickerEventArgs : EventArgs {
		public string Archive { get; set; }
		public string Trend { get; set; }
		public int Event { get; set; }
		public string Param1 { get; set; }
		public int Param2 { get; set; }
	}
}
