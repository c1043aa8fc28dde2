/*
 * Declares task-based diagnostics calls for a device driver, each aimed at a channel by its name.
 * Callers can register and remove per-channel callbacks for changes to results info and item
 * state. They can also query access info, items, driver groups and read-data entries, or log a
 * snapshot.
 */
using System;
using System.Threading.Tasks;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    public interface IDeviceDriverDiagnosticsAsync
    {
        /// <summary>
        /// Removal takes only the channel name, not the delegate, so a caller cannot pick which
        /// registered action to drop.
        /// </summary>
        Task<DiagnosticChannelSuccess> AddDriverResultsInfoChangedCallbackAsync(string channelName, Action<DriverGetResultsInfoChanged> callbackAction);
        Task<DiagnosticChannelSuccess> RemoveDriverResultsInfoChangedCallbackAsync(string channelName);
        Task<DiagnosticChannelSuccess> AddDriverItemStateChangedCallbackAsync(string channelName, Action<DriverItemStateChangeSource> callbackAction);
        Task<DiagnosticChannelSuccess> RemoveDriverItemStateChangedCallbackAsync(string channelName);

        //accssess info
        Task<DriverDiagnosticAccessInfo> GetDriverAccessInfoAsync(string channelName, int serverHandle);

        //Get items
        Task<DriverHierarchicalItemInfo[]> GetDriverAllItemsAsync(string channelName);        
        Task<DriverHierarchicalItemInfo[]> GetDriverCommunicationElementItemsAsync(string channelName, string selectedCommunicationElement);

        //Driver groups
        Task<DriverDiagnosticGroupInfo> GetDriverGroupInfoAsync(string channelName, string groupName);
        Task<DriverHierarchicalItemInfo[]> GetDriverGroupItemsAsync(string channelName, string groupName);
        Task<string[]> GetDriverGroupNamesAsync(string channelName);

        //read data
        Task<DriverReadDataItemInfo[]> GetDriverReadDataInfosAsync(string channelName);

        //snapshot
        Task LogDriverDiagnosticSnapshotAsync(string channelName, DriverDiagnosticView diagnosticView, int[] readItems, string groupName);
    }
}
