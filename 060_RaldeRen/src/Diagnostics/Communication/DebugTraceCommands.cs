using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Diagnostics.Communication;

/// <summary>
/// WriteThis takes appId and instanceId on the wire, while the interface method takes a timestamp
/// and applicationId.
/// </summary>
public enum DebugTraceCommand
{
    None = (int)CommandBase.None,
    Error = (int)CommandBase.Error,

    /// <remarks>Params: string appId, string instanceId, string module, int traceLevel, string[] groupsInfo, string text </remarks>
    WriteThis = (int)CommandBase.FirstCustomCommand,
    /// <remarks>Params: byte[] appConfig;
    /// Returns: null</remarks>
    RegisterTraceGroups,
    /// <remarks>Params: string applicationId;
    /// Returns: null</remarks>
    UnregisterTraceGroups,
    /// <remarks>Params: string appId, TraceModuleGroup[] groups, int appState;
    /// Returns: null</remarks>
    AddTraceGroup
}

/// <summary>
/// Codes from ApplicationRegistrationChanged on are events pushed to viewers, not requests.
/// </summary>
public enum DebugTraceConfigurationCommand
{
    None = (int)CommandBase.None,
    Error = (int)CommandBase.Error,

    /// <remarks>Params: ;
    /// Returns: string[]</remarks>
    GetTraceApplications = (int)CommandBase.FirstCustomCommand,
    /// <remarks>Params: string applicationId;
    /// Returns: TraceApplicationConfiguration</remarks>
    GetApplicationConfiguration,
    /// <remarks>Params: string applicationId, string moduleName, DebugTraceGroup groupRequesting;
    /// Returns: TraceFlag[]</remarks>
    GetTraceGroupsConfig,
    /// <remarks>Params: string applicationId, string moduleName, TraceFlag traceFlag;
    /// Returns: null</remarks>
    SetTraceFlag,
    /// <remarks>Params: string applicationId, bool enabled;
    /// Returns: bool</remarks>
    EnableTrace,
    /// <remarks>Params: string applicationId, string moduleName, DebugTraceLevel level;
    /// Returns: null</remarks>
    SetModuleTraceLevel,
    /// <remarks>Params: ;
    /// Returns: null</remarks>
    Save,
    /// <remarks>Params: ;
    /// Returns: null</remarks>
    RemoveDetached,

    /// <remarks>Params: ApplicationRegistrationChangedEventArgs eventArgs</remarks>
    ApplicationRegistrationChanged,
    /// <remarks>Params: DebugTraceConfigurationChangedEventArgs eventArgs</remarks>
    DebugTraceConfigurationChanged,
}
