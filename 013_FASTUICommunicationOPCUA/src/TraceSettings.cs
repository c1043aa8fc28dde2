/*
 * Holds trace options: whether tracing is on, a trace file and a trace level.
 */
using UnifiedAutomation.UaSchema;

namespace FAST.UI.Communication.OPCUA
{
	public class TraceSettings
	{
		public bool Enabled { get; set; }
		public string TraceFile { get; set; }
		public TraceLevel TraceLevel { get; set; }
	}
}
