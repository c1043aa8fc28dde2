/*
 * Trace source named PowerFail, at Informational level, shared by the power-fail classes.
 */
using RaldeRen.Diagnostics;

namespace RaldeRen.ProcessManagement
{
    internal class PowerFailTraceSource : DebugTraceSource<PowerFailTraceGroups>
    {
        internal PowerFailTraceSource()
            : base("PowerFail", DebugTraceLevel.Informational)
        {
        }
    }
}
