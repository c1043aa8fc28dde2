/*
 * Wraps an IDataAccessDiagnosticsAsync proxy so callers work only with this namespace's diagnostic
 * types. Each request is started on the thread pool with Task.Run and its result is converted:
 * readable values through ToDiagnosticReadableValue and status codes by a cast to
 * DiagnosticValueSuccess. Events from the proxy are re-raised from this object with converted
 * arguments.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RuntimeManagement.Diagnostics;
namespace RaldeRen.ServerManager.Controlling;
// proxy for the RuntimeDataAccessDiagnostic Service
// for debugging the runtime
public class RuntimeDataAccessDiagnostic
{
    private readonly IDataAccessDiagnosticsAsync dataAccessDiagnostics;

    public RuntimeDataAccessDiagnostic(IDataAccessDiagnosticsAsync proxy)
    {
        dataAccessDiagnostics = proxy;
        // Both subscriptions are made once and are never removed here. Events raised when no
        // handler is attached are dropped by the null-conditional Invoke.
        dataAccessDiagnostics.VariableValueChanged += (sender, args) => VariableValueChanged?.Invoke(this, args.ToDiagnosticValueChangedEventArgs());
        dataAccessDiagnostics.GroupInfoChanged += (sender, args) => GroupInfoChanged?.Invoke(this, args.ToDiagnosticGroupInfoChangedEventArgs());
    }
    public Task<string[]> GetActiveVariableNamesAsync(string channelName)
    {
        // Task.Run given a task-returning lambda unwraps it, so the caller awaits the proxy's
        // string array directly.
        return Task.Run(() => dataAccessDiagnostics.GetActiveVariableNamesAsync(channelName));
    }
    public async Task<DiagnosticValueSuccess> SetCacheValueAsync(DiagnosticWritableValue variableValue)
    {
        // The local value is converted to the proxy's writable type before the call, and the
        // proxy's result is then cast to DiagnosticValueSuccess.
        return (DiagnosticValueSuccess)await Task.Run(() => dataAccessDiagnostics.SetCacheValueAsync(variableValue.ToRemDiagnosticWritableValue()));
    }
    public Task<DiagnosticReadableValue> GetCacheValueAsync(string variableName)
    {
        // The conversion runs inside the thread-pool task, after the awaited proxy read completes.
        return Task.Run(async () => (await dataAccessDiagnostics.GetCacheValueAsync(variableName)).ToDiagnosticReadableValue());
    }

    #region Value Changed
    public event EventHandler<DiagnosticValueChangedEventArgs> VariableValueChanged;
    public async Task<DiagnosticValueSuccess> AddValueChangeListenerAsync(string variableName)
    {
        return (DiagnosticValueSuccess)await Task.Run(() => dataAccessDiagnostics.AddValueChangeListenerAsync(variableName));
    }
    public async Task<DiagnosticValueSuccess> RemoveValueChangeListenerAsync(string variableName)
    {
        return (DiagnosticValueSuccess)await Task.Run(() => dataAccessDiagnostics.RemoveValueChangeListenerAsync(variableName));
    }
    /// <summary>
    /// The activate flag is passed through unchanged.
    /// </summary>
    public async Task<DiagnosticValueSuccess> ForceActiveStateAsync(string variableName, bool activate)
    {
        return (DiagnosticValueSuccess)await Task.Run(() => dataAccessDiagnostics.ForceActiveStateAsync(variableName, activate));
    }
    public async Task<DiagnosticValueSuccess> RemoveForceStateAsync(string variableName)
    {
        return (DiagnosticValueSuccess)await Task.Run(() => dataAccessDiagnostics.RemoveForceStateAsync(variableName));
    }

    #endregion

    #region GroupInfo Changed
    public event EventHandler<DiagnosticGroupInfoChangedEventArgs> GroupInfoChanged;

    public async Task<DiagnosticValueSuccess> AddGroupInfoChangeListenerAsync(string groupName)
    {
        return (DiagnosticValueSuccess)await Task.Run(() => dataAccessDiagnostics.AddGroupInfoChangeListenerAsync(groupName));
    }
    public async Task<DiagnosticValueSuccess> RemoveGroupInfoChangeListenerAsync(string groupName)
    {
        return (DiagnosticValueSuccess)await Task.Run(() => dataAccessDiagnostics.RemoveGroupInfoChangeListenerAsync(groupName));
    }
    #endregion
}
