using RaldeRen.Diagnostics;

namespace RaldeRen.Runtime.System.Diagnostics
{
    /// <summary>
    /// Trace source of the runtime client ("Runtime System"), grouped by <see cref="RuntimeSystemTraceGroups"/>.
    /// </summary>
    internal class RuntimeSystemTraceSource : DebugTraceSource<RuntimeSystemTraceGroups>
    {
        internal const string Name = "Runtime System";

        internal RuntimeSystemTraceSource()
            : base(Name, DebugTraceLevel.Error)
        {
        }
    }
}
