using System.Diagnostics;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.Diagnostics
{
    /// <summary>
    /// Class implementing an <see cref="DebugTraceSource{TraceGroupsEnumType}"/> using trace flags of type <see cref="ChannelClientTraceGroups"/>
    /// </summary>
    public class ChannelClientTraceSource : DebugTraceSource<ChannelClientTraceGroups>
    {
        #region Constructors

        /// <summary>
        /// Creating the source also registers its trace options, so the group settings exist as
        /// soon as tracing starts.
        /// </summary>
        internal ChannelClientTraceSource()
            : base(ChannelClientTraceGroupsConfig.Name)
        {
            DebugTrace.AddTraceModule(new ChannelClientTraceGroupsConfig());
        }

        #endregion

        #region Overloads of DebugTraceSource<...>

        /// <summary>
        /// Called before any trace data is sent
        /// </summary>
        /// <param name="flags">TraceFlags</param>
        /// <returns>Flag values (higher byte)</returns>
        protected override System.Enum OnConvertToTrace(TraceEventType flags)
        {
            // Keeps only bits 8 to 12 of the event type as the trace group; for example 0x1F04
            // becomes 0x1F00.
            return (ChannelClientTraceGroups)((uint)flags & 0x1F00);
        }

        #endregion
    }
}
