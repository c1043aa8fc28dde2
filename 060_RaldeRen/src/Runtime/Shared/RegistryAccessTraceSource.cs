/*
 * A debug trace source named "Registry Access" that starts at level Nothing; only this assembly
 * can construct it.
 */
using RaldeRen.Diagnostics;

namespace RaldeRen.Runtime.Shared
{
    public class RegistryAccessTraceSource : DebugTraceSource<RegistryAccessTraceGroups>
    {

        internal RegistryAccessTraceSource() : base("Registry Access", DebugTraceLevel.Nothing)
        {
        }

    }
}
