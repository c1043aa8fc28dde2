/*
 * Per-channel contract for device driver diagnostics, with every call keyed by a channel name. It
 * registers or removes callbacks for results-info and item-state changes, and queries access info,
 * items, groups and read-data infos. It can also write a diagnostic snapshot to the log. The
 * callback methods return DiagnosticChannelSuccess, which tells apart success, an unknown channel
 * and a channel without diagnostic support.
 */
using System.Reflection;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.RuntimeManagement.Diagnostics;

public interface IDeviceDriverDiagnostics
{
    DiagnosticChannelSuccess AddDriverResultsInfoChangedCallback(string channelName, Action<DriverGetResultsInfoChanged> callbackAction);

    /// <summary>
    /// Removal takes only the channel name, not the callback that was added.
    /// </summary>
    DiagnosticChannelSuccess RemoveDriverResultsInfoChangedCallback(string channelName);

    /// <summary>
    /// The callback receives a DriverItemStateChangeSource value, such as NewData, BadItem or
    /// GoodItem.
    /// </summary>
    DiagnosticChannelSuccess AddDriverItemStateChangedCallback(string channelName, Action<DriverItemStateChangeSource> callbackAction);

    DiagnosticChannelSuccess RemoveDriverItemStateChangedCallback(string channelName);

    DriverDiagnosticAccessInfo GetDriverAccessInfo(string channelName, int serverHandle);

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    DriverHierarchicalItemInfo[] GetDriverAllItems(string channelName);

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    DriverHierarchicalItemInfo[] GetDriverCommunicationElementItems(string channelName, string selectedCommunicationElement);

    DriverDiagnosticGroupInfo GetDriverGroupInfo(string channelName, string groupName);

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    DriverHierarchicalItemInfo[] GetDriverGroupItems(string channelName, string groupName);

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    string[] GetDriverGroupNames(string channelName);

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    DriverReadDataItemInfo[] GetDriverReadDataInfos(string channelName);

    /// <summary>
    /// Takes one of the three DriverDiagnosticView values together with the item numbers in
    /// readItems and a group name.
    /// </summary>
    void LogDriverDiagnosticSnapshot(string channelName, DriverDiagnosticView diagnosticView, int[] readItems, string groupName);
}
