/*
 * Forwards diagnostic queries, commands and event subscriptions from this adapter to a server-side
 * diagnostics object. Synchronous members pass a lambda to InvokeMethod. The lambda's declared
 * parameter type (IVariablesDiagnostics, IDataAccessDiagnostics or IAlarmDiagnostics) fixes which
 * interface the call goes through. Driver members instead call InvokeDriverMethod with a channel
 * name and an IDriverDiagnostics lambda, and turn driver results into the runtime's own types with
 * To... conversion calls. Most Async members call their synchronous twin and wrap the result with
 * Task.FromResult, so the work is done before the task is returned.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Driver.Diagnostic;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;
using DiagnosticGroupInfo = RaldeRen.RuntimeManagement.Diagnostics.DiagnosticGroupInfo;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Implements the interface for the server adapter.
    /// </summary>
#pragma warning disable CS0618 // Type or member is obsolete
    public sealed partial class ServerAdapter : IServerAdapter, IProjectAdapter, IStorageHandlerManagerAdapter, IVariablesAdapter, ILanguageAdapter, IAlarmAdapter, ITrendAdapter, IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter, IAdapterProjectDataBase, IRuntimeControlExecution, ILocalServerAdapter, IDisposable, IServerAdapterDebugTrace,
        IServerProjectDiagnostics, IVariablesDiagnostics, IDataAccessDiagnostics, IAlarmDiagnostics, IDeviceDriverDiagnostics,
        IServerProjectDiagnosticsAsync, IVariablesDiagnosticsAsync, IDataAccessDiagnosticsAsync, IAlarmDiagnosticsAsync, IDeviceDriverDiagnosticsAsync
#pragma warning restore
    {

        #region IServerProjectDiagnostics implementation

        /// <summary>
        /// Despite sitting in the project region, this and the next three members forward through
        /// IVariablesDiagnostics; the result array comes straight from that call.
        /// </summary>
        public string[] GetChannelNames()
        {
            return InvokeMethod((IVariablesDiagnostics server) => server.GetChannelNames());
        }

        public string[] GetGroupNames()
        {
            return InvokeMethod((IVariablesDiagnostics server) => server.GetGroupNames());
        }

        public string[] GetStructureNames()
        {
            return InvokeMethod((IVariablesDiagnostics server) => server.GetStructureNames());
        }

        /// <summary>
        /// Looks up one variable by name; GetVariablesAsync reuses this method once per requested
        /// name.
        /// </summary>
        public DiagnosticVariableDefinition GetVariable(string variableName)
        {
            return InvokeMethod((IVariablesDiagnostics server) => server.GetVariable(variableName));
        }
        #endregion

        #region IServerProjectDiagnosticsAsync implementation

        /// <summary>
        /// Like the other Task.FromResult wrappers, this runs on the caller's thread and throws
        /// synchronously instead of returning a faulted task.
        /// </summary>
        public Task<string[]> GetDiagnosticVariableNamesAsync(DiagnosticVariablesFilter filter)
        {
            return Task.FromResult(GetVariableNames(filter));
        }

        public Task<string[]> GetChannelNamesAsync()
        {
            return Task.FromResult(GetChannelNames());
        }

        public Task<string[]> GetGroupNamesAsync()
        {
            return Task.FromResult(GetGroupNames());
        }

        public Task<string[]> GetStructureNamesAsync()
        {
            return Task.FromResult(GetStructureNames());
        }

        /// <summary>
        /// Makes one GetVariable call per name, in input order, so the result has the same length
        /// and order as the input. For example, two names give two forwarded calls and a
        /// two-element array. An empty array gives an empty result, and a null array makes Select
        /// throw before any call is made.
        /// </summary>
        public Task<DiagnosticVariableDefinition[]> GetVariablesAsync(string[] variableNames)
        {
            return Task.FromResult(variableNames.Select(GetVariable).ToArray());
        }

        public Task<DiagnosticChannelDefinition> GetChannelAsync(string channelName)
        {
            return Task.FromResult(GetChannel(channelName));
        }

        public Task<DiagnosticDriverInfo> GetDriverInfoAsync(string channelName)
        {
            return Task.FromResult(GetDriverInfo(channelName));
        }

        public Task<DiagnosticGroupInfo> GetGroupAsync(string groupName)
        {
            return Task.FromResult(GetGroup(groupName));
        }

        public Task<DiagnosticStructureDefinition> GetStructureAsync(string structureName)
        {
            return Task.FromResult(GetStructure(structureName));
        }

        public Task<VariableTrackingConfiguration[]> GetVariableTrackingConfigurationsAsync()
        {
            return Task.FromResult(GetVariableTrackingConfigurations());
        }

        /// <summary>
        /// Unlike the other async members, this one calls InvokeMethod directly; the lambda returns
        /// Task.CompletedTask so that InvokeMethod yields a Task for the caller.
        /// </summary>
        public Task AddVariableTrackingConfigurationsAsync(VariableTrackingConfiguration[] trackingConfiguration)
        {
            // The configurations are added synchronously inside the lambda, so the returned task
            // is already complete once the work is done.
            return InvokeMethod((IVariablesDiagnostics server) => {
                server.AddVariableTrackingConfigurations(trackingConfiguration);
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Mirrors the add method: entries are removed by full variable name, and the completed
        /// task only signals that the forwarded call returned.
        /// </summary>
        public Task RemoveVariableTrackingConfigurationsAsync(string[] variableFullNames)
        {
            return InvokeMethod((IVariablesDiagnostics server) => {
                server.RemoveVariableTrackingConfigurations(variableFullNames);
                return Task.CompletedTask;
            });
        }

        #endregion

        #region IVariablesDiagnostics implementation

        /// <summary>
        /// This and the following three lookups forward a single name through IVariablesDiagnostics
        /// and return the server's definition object unchanged.
        /// </summary>
        public DiagnosticChannelDefinition GetChannel(string channelName)
        {
            return InvokeMethod((IVariablesDiagnostics server) => server.GetChannel(channelName));
        }

        public DiagnosticDriverInfo GetDriverInfo(string channelName)
        {
            return InvokeMethod((IVariablesDiagnostics server) => server.GetDriverInfo(channelName));
        }

        public DiagnosticGroupInfo GetGroup(string groupName)
        {
            return InvokeMethod((IVariablesDiagnostics server) => server.GetGroup(groupName));
        }

        public DiagnosticStructureDefinition GetStructure(string structureName)
        {
            return InvokeMethod((IVariablesDiagnostics server) => server.GetStructure(structureName));
        }

        #endregion

        #region IDataAccessDiagnostics implementation 
        /// <summary>
        /// Returns the names the server reports as active for the given channel.
        /// </summary>
        public string[] GetActiveVariableNames(string channelName)
        {
            return InvokeMethod((IDataAccessDiagnostics server) => server.GetActiveVariableNames(channelName));
        }

        /// <summary>
        /// Writes through the server's cache and passes its success result back unchanged.
        /// </summary>
        public DiagnosticValueSuccess SetCacheValue(DiagnosticWritableValue variableValue)
        {
            return InvokeMethod((IDataAccessDiagnostics server) => server.SetCacheValue(variableValue));
        }

        public DiagnosticReadableValue GetCacheValue(string variableName)
        {
            return InvokeMethod((IDataAccessDiagnostics server) => server.GetCacheValue(variableName));
        }
        #endregion

        #region IDataAccessDiagnosticsAsync implementation

        /// <summary>
        /// The wrappers in this region add no logic; each returns the synchronous member's result
        /// as a completed task.
        /// </summary>
        public Task<string[]> GetActiveVariableNamesAsync(string channelName)
        {
            return Task.FromResult(GetActiveVariableNames(channelName));
        }

        public Task<DiagnosticValueSuccess> SetCacheValueAsync(DiagnosticWritableValue variableValue)
        {
            return Task.FromResult(SetCacheValue(variableValue));
        }

        public Task<DiagnosticReadableValue> GetCacheValueAsync(string variableName)
        {
            return Task.FromResult(GetCacheValue(variableName));
        }

        public Task<DiagnosticValueSuccess> AddValueChangeListenerAsync(string variableName)
        {
            return Task.FromResult(AddValueChangeListener(variableName));
        }

        public Task<DiagnosticValueSuccess> RemoveValueChangeListenerAsync(string variableName)
        {
            return Task.FromResult(RemoveValueChangeListener(variableName));
        }

        public Task<DiagnosticValueSuccess> ForceActiveStateAsync(string variableName, bool activate)
        {
            return Task.FromResult(ForceActiveState(variableName, activate));
        }

        public Task<DiagnosticValueSuccess> RemoveForceStateAsync(string variableName)
        {
            return Task.FromResult(RemoveForceState(variableName));
        }

        public Task<DiagnosticValueSuccess> AddGroupInfoChangeListenerAsync(string groupName)
        {
            return Task.FromResult(AddGroupInfoChangeListener(groupName));
        }

        public Task<DiagnosticValueSuccess> RemoveGroupInfoChangeListenerAsync(string groupName)
        {
            return Task.FromResult(RemoveGroupInfoChangeListener(groupName));
        }

        #endregion 

        #region IDataAccessDiagnostics implementation 

        /// <summary>
        /// Subscription is not stored here; each add or remove is forwarded so the handler is
        /// attached to or detached from the server's own event.
        /// </summary>
        public event EventHandler<DiagnosticValueChangedEventArgs> VariableValueChanged
        {
            add
            {
                InvokeMethod((IDataAccessDiagnostics server) => server.VariableValueChanged += value);
            }
            remove
            {
                // Delegate removal matches by equality, so callers must pass the same handler they
                // subscribed with for the detach to take effect.
                InvokeMethod((IDataAccessDiagnostics server) => server.VariableValueChanged -= value);
            }
        }

        /// <summary>
        /// Value-change events for a variable are requested per name through this call, separately
        /// from subscribing to VariableValueChanged.
        /// </summary>
        public DiagnosticValueSuccess AddValueChangeListener(string variableName)
        {
            return InvokeMethod((IDataAccessDiagnostics server) => server.AddValueChangeListener(variableName));
        }

        public DiagnosticValueSuccess RemoveValueChangeListener(string variableName)
        {
            return InvokeMethod((IDataAccessDiagnostics server) => server.RemoveValueChangeListener(variableName));
        }

        /// <summary>
        /// The activate flag is passed through unchanged; RemoveForceState is the separate call
        /// that clears the forced state.
        /// </summary>
        public DiagnosticValueSuccess ForceActiveState(string variableName, bool activate)
        {
            return InvokeMethod((IDataAccessDiagnostics server) => server.ForceActiveState(variableName, activate));
        }

        public DiagnosticValueSuccess RemoveForceState(string variableName)
        {
            return InvokeMethod((IDataAccessDiagnostics server) => server.RemoveForceState(variableName));
        }

        #endregion

        #region IDataAccessDiagnostics implementation 

        /// <summary>
        /// Works the same way as VariableValueChanged: each add or remove is forwarded to the
        /// server's GroupInfoChanged event.
        /// </summary>
        public event EventHandler<DiagnosticGroupInfoChangedEventArgs> GroupInfoChanged
        {
            add
            {
                InvokeMethod((IDataAccessDiagnostics server) => server.GroupInfoChanged += value);
            }
            remove
            {
                InvokeMethod((IDataAccessDiagnostics server) => server.GroupInfoChanged -= value);
            }
        }

        /// <summary>
        /// Group change listening is requested per group name, separately from subscribing to
        /// GroupInfoChanged.
        /// </summary>
        public DiagnosticValueSuccess AddGroupInfoChangeListener(string groupName)
        {
            return InvokeMethod((IDataAccessDiagnostics server) => server.AddGroupInfoChangeListener(groupName));
        }

        public DiagnosticValueSuccess RemoveGroupInfoChangeListener(string groupName)
        {
            return InvokeMethod((IDataAccessDiagnostics server) => server.RemoveGroupInfoChangeListener(groupName));
        }

        #endregion

        #region IAlarmDiagnostics implementation 
        /// <summary>
        /// Alarm queries in this region go through IAlarmDiagnostics; GetCurrentActiveAlarms takes
        /// a group name, which GetCurrentActiveAlarmGroups can supply.
        /// </summary>
        public string[] GetCurrentActiveAlarmClasses()
        {
            return InvokeMethod((IAlarmDiagnostics server) => server.GetCurrentActiveAlarmClasses());
        }

        public string[] GetCurrentActiveAlarmGroups()
        {
            return InvokeMethod((IAlarmDiagnostics server) => server.GetCurrentActiveAlarmGroups());
        }

        public DiagnosticAlarms[] GetCurrentActiveAlarms(string groupName)
        {
            return InvokeMethod((IAlarmDiagnostics server) => server.GetCurrentActiveAlarms(groupName));
        }

        public DiagnosticAlarmStatistics GetAlarmStatistics()
        {
            return InvokeMethod((IAlarmDiagnostics server) => server.GetAlarmStatistics());
        }
        #endregion

        #region IAlarmDiagnosticsAsync implementation
        /// <summary>
        /// Wraps each synchronous alarm query in a completed task.
        /// </summary>
        public Task<string[]> GetCurrentActiveAlarmClassesAsync()
        {
            return Task.FromResult(GetCurrentActiveAlarmClasses());
        }

        public Task<string[]> GetCurrentActiveAlarmGroupsAsync()
        {
            return Task.FromResult(GetCurrentActiveAlarmGroups());
        }

        public Task<DiagnosticAlarms[]> GetCurrentActiveAlarmsAsync(string groupName)
        {
            return Task.FromResult(GetCurrentActiveAlarms(groupName));
        }

        public Task<DiagnosticAlarmStatistics> GetAlarmStatisticsAsync()
        {
            return Task.FromResult(GetAlarmStatistics());
        }
        #endregion

        #region IAlarmDiagnostics implementation

        /// <summary>
        /// Forwards handler attach and detach to the server's AlarmStatisticsChanged event, the
        /// push form of GetAlarmStatistics.
        /// </summary>
        public event EventHandler<DiagnosticAlarmStatisticsChangedEventArgs> AlarmStatisticsChanged
        {
            add
            {
                InvokeMethod((IAlarmDiagnostics server) => server.AlarmStatisticsChanged += value);
            }
            remove
            {
                InvokeMethod((IAlarmDiagnostics server) => server.AlarmStatisticsChanged -= value);
            }
        }

        #endregion

        #region IDeviceDriverDiagnostics implementation

        /// <summary>
        /// The channel name picks the driver through InvokeDriverMethod, and the returned
        /// DiagnosticChannelSuccess is produced there rather than by the lambda.
        /// </summary>
        public DiagnosticChannelSuccess AddDriverResultsInfoChangedCallback(string channelName, Action<DriverGetResultsInfoChanged> callbackAction)
        {
            return InvokeDriverMethod(channelName, (IDriverDiagnostics server) =>
            {
                // Assigns rather than adds, so a second registration on the same channel replaces
                // the first. The wrapper converts each driver change before calling
                // callbackAction, and a null callbackAction throws only when the driver fires.
                server.CallbackGetResultsInfoChanged = change => callbackAction.Invoke(change.ToDriverGetResultsInfoChanged());
            });
        }

        public DiagnosticChannelSuccess RemoveDriverResultsInfoChangedCallback(string channelName)
        {
            return InvokeDriverMethod(channelName, (IDriverDiagnostics server) =>
            {
                // Setting null clears whatever callback the channel's driver holds, including one
                // registered by a different caller.
                server.CallbackGetResultsInfoChanged = null;
            });
        }

        /// <summary>
        /// Same single-slot rule as the results callback: the item-state callback is replaced, not
        /// chained, and each change is converted with ToDriverItemStateChangeSource.
        /// </summary>
        public DiagnosticChannelSuccess AddDriverItemStateChangedCallback(string channelName, Action<DriverItemStateChangeSource> callbackAction)
        {
            return InvokeDriverMethod(channelName, (IDriverDiagnostics server) =>
            {
                server.CallbackItemStateChanged = change => callbackAction.Invoke(change.ToDriverItemStateChangeSource());
            });
        }

        public DiagnosticChannelSuccess RemoveDriverItemStateChangedCallback(string channelName)
        {
            return InvokeDriverMethod(channelName, (IDriverDiagnostics server) =>
            {
                // Clears the item-state callback only; the results-info callback on the same
                // driver is left as it is.
                server.CallbackItemStateChanged = null;
            });
        }

        /// <summary>
        /// serverHandle is handed to the driver's GetAccessInfo as is, and the driver's result is
        /// converted to DriverDiagnosticAccessInfo.
        /// </summary>
        public DriverDiagnosticAccessInfo GetDriverAccessInfo(string channelName, int serverHandle)
        {
            return InvokeDriverMethod(channelName, (IDriverDiagnostics server) => server.GetAccessInfo(serverHandle).ToDriverDiagnosticAccessInfo());
        }

        public DriverHierarchicalItemInfo[] GetDriverAllItems(string channelName)
        {
            // Converts every item the driver returns, keeping the driver's order, and copies the
            // results into a new array.
            return InvokeDriverMethod(channelName, (IDriverDiagnostics server) => server.GetAllItems().Select(dhii => dhii.ToDriverHierarchicalItemInfo()).ToArray());
        }
        #endregion
    }
}
