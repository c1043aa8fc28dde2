using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.NetCommands;
using RaldeRen.Runtime;

namespace RaldeRen.Diagnostics.Communication
{
    /// <summary>
    /// Information for an additional debug panel
    /// </summary>
    public class TraceFlag
    {
        /// <summary>
        /// Name of the debug panel
        /// </summary>
        [Order(8)]
        public String Name { get; set; }

        /// <summary>
        /// Value of the debug panel; true - debug output is shown
        /// </summary>
        [Order(10)]
        public Boolean Value { get; set; }
    }

    /// <summary>
    /// Debug tracegroups identified by module name. Usefull to find all info for the tracing.
    /// </summary>
    public class TraceModuleGroup
    {
        /// <summary>
        /// Module name to identify the tracegroups
        /// </summary>
        [Order(16)]
        public String ModuleName { get; set; }

        /// <summary>
        /// Trace level belonging to the module traces. If the value is set to "All" the trace 
        /// has in minimum to cover the specified debug level (e.g. "Error") to be called.
        /// </summary>
        [Order(18)]
        public DebugTraceLevel Level { get; set; }

        /// <summary>
        /// Several flags, not identified by level and additional groups. The flags need to be
        /// specifically set by e.g. debug panels to be logged.
        /// </summary>
        [Order(20)]
        public TraceFlag[] TraceFlags { get; set; }
    }

    /// <summary>
    /// Structure for the trace application configuration. Usefull to hold all tracing
    /// info for the application.
    /// </summary>
    public class TraceApplicationConfiguration
    {
        /// <summary>
        /// The ID of the application for trace configuration.
        /// </summary>
        [Order(26)]
        public String ApplicationId { get; set; }

        /// <summary>Indicate if the application is enabled.</summary>
        [Order(28)]
        public Boolean Enabled { get; set; }

        /// <summary>List of all configured tracemodules as an array.</summary>
        [Order(30)]
        public TraceModuleGroup[] TraceGroups { get; set; }
    }

    /// <summary>
    /// Structure for the changes being made to a configured trace.
    /// </summary>
    public class DebugTraceConfigurationChanges
    {
        /// <summary>
        /// Enable or disable the trace.
        /// </summary>
        [Order(36)]
        public Boolean? Enabled { get; set; }

        /// <summary> Changes to the groups should be supplied here.</summary>
        [Order(38)]
        public TraceModuleGroup TraceGroup { get; set; }
    }

    /// <summary>
    /// The arguments to be supplied with the event to assign debug proxies to application configuration 
    /// formerly registered from different applications.
    /// </summary>
    public class ApplicationRegistrationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The ID of the application to which the registration has been changed.
        /// </summary>
        [Order(12)]
        public String ApplicationId { get; set; }

        /// <summary>
        /// Signalling if the debug state has been set on or off.
        /// </summary>
        [Order(14)]
        public Boolean Enabled { get; set; }

        /// <summary>
        /// List of all configured tracemodules as an array.
        /// </summary>
        [Order(16)]
        public TraceModuleGroup[] TraceGroups { get; set; }
    }

    /// <summary>
    /// The arguments to be supplied with the event DebugTraceConfigurationChanged 
    /// for configuration changes made in the debug viewer.
    /// </summary>
    public class DebugTraceConfigurationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// ID of the application the configuration should be changed.
        /// </summary>
        [Order(22)]
        public String ApplicationId { get; set; }

        /// <summary>
        /// The debug configuration changes.
        /// </summary>
        [Order(24)]
        public DebugTraceConfigurationChanges ConfigurationChanges { get; set; }
    }

    /// <summary> 
    /// The arguments to be supplied with the event ChangedEvent. These change events
    /// are used by the runtime file watcher component.  
    /// </summary>
    public class TraceFileChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Time of the first change.
        /// </summary>
        public DateTime FirstChange { get; set; }

        /// <summary>
        /// Time of the last change.
        /// </summary>
        public DateTime? LastChange { get; set; }

        /// <summary>
        /// New content of the file.
        /// </summary>
        public string Changes { get; set; }
    }

    /// <summary>
    /// Traceinfo for an application.
    /// </summary>
    public class TraceFileData
    {
        /// <summary>
        /// Date of the last action.
        /// </summary>
        public DateTime LastChange { get; set; }

        /// <summary>
        /// Tracetext of the trace file.
        /// </summary>
        public string TraceText { get; set; }
    }

    /// <summary>
    /// Structure for debug traces, which are held remotely until remote view comes into play.
    /// </summary>
    public class RemTraceEntry
    {
        /// <summary>Time from writing the debug entry.</summary>
        public DateTime Timestamp { get; set; }

        /// <summary>Application the debugged information belongs to.</summary>
        public String ApplicationId { get; set; }

        /// <summary>Module the debugged information belongs to.</summary>
        public String ModuleName { get; set; }

        /// <summary>Debug level belonging to the debug tracing.</summary>
        public DebugTraceLevel Level { get; set; }

        /// <summary>Additional debug groups such as debug panels.</summary>
        public String[] GroupsInfo { get; set; }

        /// <summary>Any text the viewer receives for having a debug trace.</summary>
        public String Text { get; set; }
    }

    /// <summary>
    /// Structure to define remote debug options such as filtering the desired debug info.
    /// </summary>
    public class RemOptions
    {
        /// <summary>ID of the application the remote info should be retrieved.</summary>
        public String ApplicationId { get; set; }

        /// <summary>Indicate, if debug output should be shown.</summary>
        public bool ShowDebug { get; set; }

        /// <summary>Indicate, if informational output should be shown.</summary>
        public bool ShowInformational { get; set; }

        /// <summary>Indicate, if error output should be shown.</summary>
        public bool ShowError { get; set; }

        /// <summary>Indicate, if exception output should be shown.</summary>
        public bool ShowException { get; set; }

        /// <summary>Seach string which should be applied to the trace texts to filter the debug information.</summary>
        public String SearchString { get; set; }
    }

    /// <summary>
    /// Structure for debug trace info, which is held remotely and is sent to
    /// the debug viewer when it is called.
    /// </summary>
    public class RemTraceHeaderInformation
    {
        /// <summary>Title for the debug information.</summary>
        public String Name { get; set; }

        /// <summary>Actual debug value.</summary>
        public String Value { get; set; }
    }
}
