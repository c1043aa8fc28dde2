/*
 * Wraps an IDeviceDriverDiagnosticsAsync proxy so callers get this namespace's diagnostic types
 * instead of the runtime-side ones. Each method starts the proxy call through Task.Run, so the
 * call begins on a thread-pool thread. Results are converted with To... helpers, arrays are mapped
 * element by element, and channel status results are cast to DiagnosticChannelSuccess. Result-info
 * and item-state callbacks are registered per channel name. Each has a matching Remove method that
 * takes only the channel name.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.ServerManager.Controlling
{
    public class RuntimeDeviceDriverDiagnostic
    {
        /// <summary>
        /// The constructor does not null-check this proxy. If it is null, the failure appears as a
        /// faulted task when a method runs.
        /// </summary>
        private readonly IDeviceDriverDiagnosticsAsync deviceDriverDiagnostics;

        public RuntimeDeviceDriverDiagnostic(IDeviceDriverDiagnosticsAsync proxy)
        {
            deviceDriverDiagnostics = proxy;
        }

        public Task<DriverDiagnosticAccessInfo > GetDriverAccessInfoAsync(string channelName, int serverHandle)
        {
            // Task.Run unwraps the async lambda's task, so callers get
            // Task<DriverDiagnosticAccessInfo> and not a nested task.
            return Task.Run(async () =>
                (await deviceDriverDiagnostics.GetDriverAccessInfoAsync(channelName, serverHandle)).ToDriverDiagnosticAccessInfo());
        }

        public Task<DriverHierarchicalItemInfo[]> GetDriverAllItemsAsync(string channelName)
        {
            return Task.Run(async () =>
                (await deviceDriverDiagnostics.GetDriverAllItemsAsync(channelName)).Select(x => x.ToDriverHierarchicalItemInfo()).ToArray());
        }

        public Task<DriverHierarchicalItemInfo[]> GetDriverCommunicationElementItemsAsync(string channelName, string selectedCommunicationElement)
        {
            return Task.Run(async () =>
                (await deviceDriverDiagnostics.GetDriverCommunicationElementItemsAsync(channelName, selectedCommunicationElement)).Select(x => x.ToDriverHierarchicalItemInfo()).ToArray());
        }

        public Task<DriverDiagnosticGroupInfo> GetDriverGroupInfoAsync(string channelName, string groupName)
        {
            return Task.Run(async () => (await deviceDriverDiagnostics.GetDriverGroupInfoAsync(channelName, groupName)).ToDriverDiagnosticGroupInfo());
        }

        public Task<DriverHierarchicalItemInfo[]> GetDriverGroupItemsAsync(string channelName, string groupName)
        {
            return Task.Run(async () =>
                (await deviceDriverDiagnostics.GetDriverGroupItemsAsync(channelName, groupName)).Select(x => x.ToDriverHierarchicalItemInfo()).ToArray());
        }

        public Task<string[]> GetDriverGroupNamesAsync(string channelName)
        {
            // Group names and read-data infos come back without conversion. The Func<Task<T>>
            // overload of Task.Run returns the proxy's own result.
            return Task.Run(() =>
                deviceDriverDiagnostics.GetDriverGroupNamesAsync(channelName));
        }

        public Task<DriverReadDataItemInfo[]> GetDriverReadDataInfosAsync(string channelName)
        {
            return Task.Run(() =>
                deviceDriverDiagnostics.GetDriverReadDataInfosAsync(channelName));
        }

        public Task LogDriverDiagnosticSnapshotAsync(string channelName, DriverDiagnosticView diagnosticView, int[] readItems, string groupName)
        {
            return Task.Run(() =>
                deviceDriverDiagnostics.LogDriverDiagnosticSnapshotAsync(channelName, (RuntimeManagement.Diagnostics.DriverDiagnosticView)diagnosticView, readItems, groupName));
        }

        /// <summary>
        /// The proxy invokes the wrapper lambda with its own change type. The lambda converts it
        /// with ToDriverGetResultsInfoChanged and then calls callbackAction.
        /// </summary>
        public async Task<DiagnosticChannelSuccess> AddDriverResultsInfoChangedCallbackAsync(string channelName, Action<DriverGetResultsInfoChanged> callbackAction)
        {
            return (DiagnosticChannelSuccess)await Task.Run(() =>
                deviceDriverDiagnostics.AddDriverResultsInfoChangedCallbackAsync(channelName, src =>
                callbackAction(src.ToDriverGetResultsInfoChanged())
                ));
        }

        public async Task<DiagnosticChannelSuccess> RemoveDriverResultsInfoChangedCallbackAsync(string channelName)
        {
            return (DiagnosticChannelSuccess)await Task.Run(() =>
                deviceDriverDiagnostics.RemoveDriverResultsInfoChangedCallbackAsync(channelName));
        }

        public async Task<DiagnosticChannelSuccess> AddDriverItemStateChangedCallbackAsync(string channelName, Action<DriverItemStateChangeSource> callbackAction)
        {
            return (DiagnosticChannelSuccess)await Task.Run(() =>
                deviceDriverDiagnostics.AddDriverItemStateChangedCallbackAsync(channelName, src =>
                callbackAction((DriverItemStateChangeSource)src)
                ));
        }

        public async Task<DiagnosticChannelSuccess> RemoveDriverItemStateChangedCallbackAsync(string channelName)
        {
            return (DiagnosticChannelSuccess)await Task.Run(() =>
                deviceDriverDiagnostics.RemoveDriverItemStateChangedCallbackAsync(channelName));
        }
    }
}
