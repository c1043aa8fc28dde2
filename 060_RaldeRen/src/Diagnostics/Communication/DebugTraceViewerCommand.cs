using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Diagnostics.Communication;

/// <summary>
/// Both commands return the last-modified time and instance names; TraceFileChanged is pushed
/// without parameters.
/// </summary>
public enum DebugTraceViewerCommand
{
    None = (int)CommandBase.None,
    Error = (int)CommandBase.Error,

    /// <remarks>Params: string appId
    /// Returns: DateTime lastModfied, string[] instances</remarks>
    GetTraceData = (int)CommandBase.FirstCustomCommand,
    /// <remarks>
    /// Returns: DateTime lastModfied, string[] instances</remarks>
    TraceFileChanged
}
