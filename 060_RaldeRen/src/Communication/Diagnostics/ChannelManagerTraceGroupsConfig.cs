using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.Diagnostics
{
    /// <summary>
    /// This class contains the trace options for the ChannelManagerTraceSource
    /// </summary>

    internal class ChannelManagerTraceGroupsConfig : DebugTraceGroupsConfigList
    {
        /// <summary>
        /// Shared with ChannelManagerTraceSource so the source and its options use the same name.
        /// </summary>
        internal const string Name = "ChannelManager Server";

        #region Constructors

        /// <summary>
        /// default constructor
        /// </summary>

        public ChannelManagerTraceGroupsConfig()
            : base(new DebugTraceFlagInfoList<ChannelManagerTraceGroups>(Name))
        {
            // Only errors are traced by default; the connection messages written at Informational
            // level stay hidden until the level is raised.
            this.Level = DebugTraceLevel.Error;
        }

        #endregion

    }
}
