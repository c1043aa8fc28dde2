/*
 * Trace group configuration for the ServerProxy module, built from the ServerProxyTraceGroups
 * flags and starting at Error level.
 */
using RaldeRen.Diagnostics;

namespace RaldeRen.PDBLink
{
    internal class ServerProxyTraceGroupsConfig : DebugTraceGroupsConfigList
    {
        internal const string Name = "ServerProxy";

        public ServerProxyTraceGroupsConfig()
            : base(new DebugTraceFlagInfoList<ServerProxyTraceGroups>(Name))
        {
            this.Level = DebugTraceLevel.Error;
        }
    }
}
