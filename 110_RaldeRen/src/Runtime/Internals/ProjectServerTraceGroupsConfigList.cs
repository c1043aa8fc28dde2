using System;
using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.Internals
{
    /// <summary>
    /// The <see cref="ProjectServerTraceGroupsConfigList"/> class contains generic trace group control of ProjectServer modules.
    /// </summary>
    public abstract class ProjectServerTraceGroupsConfigList : DebugTraceGroupsConfigList
    {
        /// <summary> The Communicator.</summary>
        public static ProjectServerModuleName ProjectServerAdapter = (ProjectServerModuleName)"Project Server - Communicator";

        /// <summary> The ProjectServer - Kernel.</summary>
        public static ProjectServerModuleName ProjectServerKernel = (ProjectServerModuleName)"Project Server - Kernel";

        /// <summary> The Recipe-System.</summary>
        public static ProjectServerModuleName ProjectRecipeServer = (ProjectServerModuleName)"Project Server - Recipe System";

        /// <summary> The Trend-System.</summary>
        public static ProjectServerModuleName ProjectTendencyServer = (ProjectServerModuleName)"Project Server - Tendency System";

        /// <summary> The Alarm-System.</summary>
        public static ProjectServerModuleName ProjectAlarmServer = (ProjectServerModuleName)"Project Server - Alarm System";

        /// <summary> The Redundancy-System.</summary>
        public static ProjectServerModuleName ProjectRedundancyServer = (ProjectServerModuleName)"Project Server - Redundancy System";

        /// <summary>
        /// Holds the six module configurations built by CreateProjectServerDebugTraceGroups; it
        /// stays null until that method runs, and each call replaces the array with new instances.
        /// </summary>
        private static ProjectServerTraceGroupsConfigList[] projectServerTraceGroupsConfigurations;

        /// <summary>
        /// Updates the DebugTrace trace groups based on the current registry value.
        /// </summary>
        /// <param name="appId">the application instance id</param>
        /// <param name="config">The debug trace configuration.</param>
        public abstract void UpdateConfigurationFromRegistry(string appId, IDebugTraceConfiguration config);

        /// <summary>
        /// Creates the project server debug trace groups.
        /// </summary>
        /// <param name="traceGroupsChangedEventSink">The trace groups changed event sink.</param>
        public static void CreateProjectServerDebugTraceGroups(EventHandler<EventArgs> traceGroupsChangedEventSink)
        {
            // Builds one configuration per module. Each constructor reads that module's initial
            // flag word from the registry, so this call touches the registry six times.
            projectServerTraceGroupsConfigurations =
                new ProjectServerTraceGroupsConfigList[]
                {
                    new ProjectServerTraceGroups<ProjectServerRecipeServerTraceGroups>(
                        ProjectRecipeServer,
                        TraceRegKeyNames.RecipeTrace),
                    new ProjectServerTraceGroups<ProjectServerAdapterTraceGroups>(
                        ProjectServerAdapter,
                        TraceRegKeyNames.CommTrace),
                    new ProjectServerTraceGroups<ProjectServerAlarmServerTraceGroups>(
                        ProjectAlarmServer,
                        TraceRegKeyNames.AlarmTrace),
                    new ProjectServerTraceGroups<ProjectServerKernelTraceGroups>(
                        ProjectServerKernel,
                        TraceRegKeyNames.KernelTrace),
                    new ProjectServerTraceGroups<ProjectServerRedundancyTraceGroups>(
                        ProjectRedundancyServer,
                        TraceRegKeyNames.RedundancyTrace),
                    new ProjectServerTraceGroups<ProjectServerTrendServerTraceGroups>(
                        ProjectTendencyServer,
                        TraceRegKeyNames.TrendTrace)
                };

            // Each configuration gets the change handler before it is registered with DebugTrace.
            // A change made right after registration therefore already reaches the sink.
            foreach (ProjectServerTraceGroupsConfigList config in projectServerTraceGroupsConfigurations)
            {
                // A null sink is allowed and means no change notification; the modules are still
                // registered.
                if (traceGroupsChangedEventSink != null)
                {
                    config.TraceGroupsChanged += traceGroupsChangedEventSink;
                }

                // Calling this method again registers a fresh set of modules without removing the
                // earlier ones from DebugTrace.
                DebugTrace.AddTraceModule(config);
            }
        }

        /// <summary>
        /// Constructor of class <see cref="ProjectServerTraceGroupsConfigList"/>.
        /// </summary>
        /// <param name="traceFlagInfo">The trace flag information.</param>
        protected ProjectServerTraceGroupsConfigList(
                    IDebugTraceFlagInfoList traceFlagInfo)
            : base(traceFlagInfo)
        {
        }

        /// <summary>
        /// Occurs when [trace groups changed].
        /// </summary>
        protected event EventHandler<EventArgs> TraceGroupsChanged;

        /// <summary>
        /// Raises the <see cref="E:TraceGroupsChanged"/> event.
        /// </summary>
        protected virtual void OnTraceGroupsChanged()
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            var handler = TraceGroupsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
