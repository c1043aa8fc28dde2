using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// The trace options of the NetCommand services (trace module of <see cref="NetCommandsTraceSource"/>),
    /// registered by the Server Manager so its NetCommand traffic can be traced.
    /// </summary>
    public class NetCommandsTraceGroupsConfig : DebugTraceGroupsConfigList
    {
        public NetCommandsTraceGroupsConfig()
            : base(new DebugTraceFlagInfoList<NetCommandsTraceGroups>(NetCommandsTraceSource.Name))
        {
            this.Level = DebugTraceLevel.Error;
        }
    }
}
