using System.Diagnostics;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.Diagnostics
{
    /// <summary>
    /// Class implementing an <see cref="DebugTraceSource{TraceGroupsEnumType}"/> using trace flags of type <see cref="ChannelManagerTraceGroups"/>
    /// </summary>

    internal class ChannelManagerTraceSource : DebugTraceSource<ChannelManagerTraceGroups>
    {
        #region Constructors

        internal ChannelManagerTraceSource()
            : base(ChannelManagerTraceGroupsConfig.Name)
        {
            // Creating the source also registers its trace options, so the group settings exist as
            // soon as tracing starts.
            DebugTrace.AddTraceModule(new ChannelManagerTraceGroupsConfig());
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
            // Keeps only bits 8 to 12 of the event type as the trace group; for example 0x0304
            // becomes 0x0300.
            return (ChannelManagerTraceGroups)((uint)flags & 0x1F00);
        }

        #endregion

    }
}
