/*
 * Declares the project manager's trace group configuration and its trace source, both under
 * RuntimeTraceGroupNames.ProjectManager, with the source starting at verbose level.
 */
using System.Diagnostics;

using RaldeRen.Diagnostics;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Defines the Trace Groups of the ProjectManager.
    /// </summary>
    public class ProjectManagerTraceGroupsConfig: DebugTraceGroupsConfigList
    {
        public ProjectManagerTraceGroupsConfig()
            : base(new DebugTraceFlagInfoList<ProjectManagerTraceGroups>(RuntimeTraceGroupNames.ProjectManager))
        { }
    }

    /// <summary>
    /// TraceSource of the <see cref="ProjectManager"/>.
    /// </summary>
    public class ProjectManagerTraceSource : DebugTraceSource<ProjectManagerTraceGroups>
    {
        internal ProjectManagerTraceSource()
            : base(RuntimeTraceGroupNames.ProjectManager, DebugTraceLevel.Verbose)
        { }

        protected override System.Enum OnConvertToTrace(TraceEventType flags)
        {
            // Casts the numeric value of the flags straight to ProjectManagerTraceGroups. The
            // mapping depends on bit values alone, not on enum member names.
            return (ProjectManagerTraceGroups)flags;
        }
    }
}
