/*
 * Trace source named "ServerManager Controlling", created with DebugTraceLevel.Error and using the
 * ServerManagerControllingTraceGroups groups.
 */
namespace RaldeRen.ServerManager.Controlling;

using RaldeRen.Diagnostics;

internal class ServerManagerControllingTraceSource : DebugTraceSource<ServerManagerControllingTraceGroups>
{
    internal ServerManagerControllingTraceSource()
        : base("ServerManager Controlling", DebugTraceLevel.Error)
    {
    }
}
