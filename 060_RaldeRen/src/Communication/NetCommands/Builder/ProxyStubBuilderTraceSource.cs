/*
 * Debug trace source named "ProxyStubBuilder" at Informational level, with messages grouped by
 * ProxyStubBuilderTraceGroups.
 */
using RaldeRen.Diagnostics;
namespace RaldeRen.Communication.NetCommands.Builder
{
    public class ProxyStubBuilderTraceSource : DebugTraceSource<ProxyStubBuilderTraceGroups>
    {
        internal ProxyStubBuilderTraceSource() : base("ProxyStubBuilder", DebugTraceLevel.Informational) { }
    }
}
