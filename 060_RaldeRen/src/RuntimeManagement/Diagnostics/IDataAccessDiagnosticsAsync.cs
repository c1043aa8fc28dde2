/*
 * Task-returning mirror of IDataAccessDiagnostics. Each member there has an Async twin here with
 * the same parameters and its result wrapped in a Task. Both change events are declared with the
 * same args types, so one handler can serve either interface.
 */
using System.Reflection;
using RaldeRen.NetCommands;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.RuntimeManagement.Diagnostics;

public interface IDataAccessDiagnosticsAsync
{
    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    Task<string[]> GetActiveVariableNamesAsync(string channelName);

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    Task<DiagnosticValueSuccess> SetCacheValueAsync(DiagnosticWritableValue variableValue);

    Task<DiagnosticReadableValue> GetCacheValueAsync(string variableName);

    event EventHandler<DiagnosticValueChangedEventArgs> VariableValueChanged;

    Task<DiagnosticValueSuccess> AddValueChangeListenerAsync(string variableName);

    Task<DiagnosticValueSuccess> RemoveValueChangeListenerAsync(string variableName);

    /// <summary>
    /// The activate flag picks the forced state, and RemoveForceStateAsync takes the same variable
    /// name to remove the force again.
    /// </summary>
    Task<DiagnosticValueSuccess> ForceActiveStateAsync(string variableName, bool activate);

    Task<DiagnosticValueSuccess> RemoveForceStateAsync(string variableName);

    event EventHandler<DiagnosticGroupInfoChangedEventArgs> GroupInfoChanged;

    Task<DiagnosticValueSuccess> AddGroupInfoChangeListenerAsync(string groupName);

    Task<DiagnosticValueSuccess> RemoveGroupInfoChangeListenerAsync(string groupName);
}
