/*
 * Describes the trace groups of the ChannelManager Transport module as one named configuration
 * entry, whose level starts at Error.
 */
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.TransportChannels
{
	internal class ChannelManagerTransportTraceGroupsConfig : DebugTraceGroupsConfigList
	{
		#region class members

		internal const string Name = "ChannelManager Transport";

		#endregion

		public ChannelManagerTransportTraceGroupsConfig ()
			: base (new DebugTraceFlagInfoList<ChannelManagerTransportTraceGroups> (Name))
		{
			Level = DebugTraceLevel.Error;
		}
	}
}
