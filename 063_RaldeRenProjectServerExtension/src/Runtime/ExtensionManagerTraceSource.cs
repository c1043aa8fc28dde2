/*
 * Trace source named "ExtensionManager" at verbose level, grouped by ExtensionManagerTraceGroups.
 */
using RaldeRen.Diagnostics;

namespace RaldeRen.ProjectServerExtension.Runtime
{
    public class ExtensionManagerTraceSource : DebugTraceSource<ExtensionManagerTraceGroups>
    {
        private const string Name = "ExtensionManager";

        public ExtensionManagerTraceSource() : base(Name, DebugTraceLevel.Verbose) {}
    }
}
