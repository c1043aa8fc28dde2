using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.Diagnostics
{
    /// <summary>
    /// Class containing the trace options for the ChannelClientTraceSource
    /// </summary>
    public class ChannelClientTraceGroupsConfig : DebugTraceGroupsConfigList
    {
        /// <summary>
        /// Shared with the trace source as its name so both refer to the same trace module.
        /// </summary>
        internal const string Name = "ChannelManager Client";

        #region Constructors

        /// <summary>
        /// default constructor
        /// </summary>
        public ChannelClientTraceGroupsConfig()
            : base(new DebugTraceFlagInfoList<ChannelClientTraceGroups>(Name))
        {
            // Only errors are traced by default; more detail must be turned on.
            this.Level = DebugTraceLevel.Error;
        }

        #endregion

    }
}
