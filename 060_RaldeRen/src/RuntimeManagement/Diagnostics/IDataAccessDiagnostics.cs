/*
 * Synchronous contract for inspecting runtime variables by name. It lists a channel's active
 * variables, reads and writes cached values, and adds or removes listeners for value changes and
 * group info changes. It can also force a variable's active state or remove the force. Every
 * operation except the read and the listing reports a DiagnosticValueSuccess code.
 */
using System.Reflection;
using RaldeRen.NetCommands;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.RuntimeManagement.Diagnostics;

public interface IDataAccessDiagnostics
{
    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    string[] GetActiveVariableNames(string channelName);

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    DiagnosticValueSuccess SetCacheValue(DiagnosticWritableValue variableValue);

    DiagnosticReadableValue GetCacheValue(string variableName);

    event EventHandler<DiagnosticValueChangedEventArgs> VariableValueChanged;

    /// <summary>
    /// AddValueChangeListener and RemoveValueChangeListener form a pair keyed by the variable name,
    /// as do the group info listener methods keyed by the group name.
    /// </summary>
    DiagnosticValueSuccess AddValueChangeListener(string variableName);

    DiagnosticValueSuccess RemoveValueChangeListener(string variableName);

    DiagnosticValueSuccess ForceActiveState(string variableName, bool activate);

    DiagnosticValueSuccess RemoveForceState(string variableName);

    event EventHandler<DiagnosticGroupInfoChangedEventArgs> GroupInfoChanged;

    DiagnosticValueSuccess AddGroupInfoChangeListener(string groupName);

    DiagnosticValueSuccess RemoveGroupInfoChangeListener(string groupName);
}
