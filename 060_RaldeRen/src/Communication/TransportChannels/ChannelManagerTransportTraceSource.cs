/*
 * Trace source for the ChannelManager Transport groups; creating one also registers their group
 * configuration with DebugTrace.
 */
using System;
using System.Diagnostics;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.TransportChannels
{
	internal class ChannelManagerTransportTraceSource : DebugTraceSource<ChannelManagerTransportTraceGroups>
	{
		internal ChannelManagerTransportTraceSource()
			: base ("ChannelManager Transport", DebugTraceLevel.Error)
		{
			DebugTrace.AddTraceModule (new ChannelManagerTransportTraceGroupsConfig ());
		}

		protected override Enum OnConvertToTrace (TraceEventType flags)
		{
			// The mask keeps bits 8 to 12, so Start (0x100) through Transfer (0x1000) survive and
			// Error (2) becomes 0.
			return (ChannelManagerTransportTraceGroups)((int)flags & 0x1F00);
		}
	}
}
