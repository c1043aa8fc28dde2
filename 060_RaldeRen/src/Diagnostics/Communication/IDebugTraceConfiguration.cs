using System;
using RaldeRen.Communication;

namespace RaldeRen.Diagnostics.Communication;

/// <summary>
/// Access to all trace infos of all applications
/// </summary>
public interface IDebugTraceConfiguration
{
    /// <summary>
    /// Trace configuration access, keyed by applicationId and module name.
    /// </summary>
    string[] GetTraceApplications();

    TraceApplicationConfiguration GetApplicationConfiguration(string applicationId);

    TraceFlag[] GetTraceGroupsConfig(string applicationId, string moduleName);

    /// <summary>
    /// Set a trace flag of an application and its module. See <see cref="TraceModuleGroup.SetTraceFlag(TraceFlag)"/>
    /// </summary>
    /// <param name="applicationId"></param>
    /// <param name="moduleName"></param>
    /// <param name="traceFlag"></param>
    void SetTraceFlag(string applicationId, string moduleName, TraceFlag traceFlag);

    void EnableTrace(string applicationId, bool enabled);
    void SetModuleTraceLevel(string applicationId, string moduleName, DebugTraceLevel level);

    /// <summary>
    /// Save persists the configuration; RemoveDetached drops applications no longer attached.
    /// </summary>
    void Save();

    void RemoveDetached();

    event EventHandler<ApplicationRegistrationChangedEventArgs> ApplicationRegistrationChanged;
    event EventHandler<DebugTraceConfigurationChangedEventArgs> DebugTraceConfigurationChanged;
}
