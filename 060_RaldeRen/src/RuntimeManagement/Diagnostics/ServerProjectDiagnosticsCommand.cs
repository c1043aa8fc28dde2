/*
 * Lists the commands and events exchanged for server project diagnostics, grouped as channel
 * events, requests, alarm queries, driver calls and variable tracking. It also defines a bit-flag
 * set of tracking triggers.
 */
using System;
using RaldeRen.Communication;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Only None has an explicit value, and each later member counts up by one. For example, Error
    /// is 1 and GetServerModuleNames is 9. Inserting or reordering a member changes the number of
    /// every member after it.
    /// </summary>
    public enum ServerProjectDiagnosticsCommand
    {
        None = 0,
        Error,

        //cannel events and responses
        AsyncActionCompleted,
        AsyncOperationCompleted,
        AsyncOperationWithProgressCompleted,
        AsyncOperationProgress,
        VariableValueChanged,
        GroupInfoChanged,
        AlarmStatisticsChanged,

        //requests
        GetServerModuleNames,
        GetInterfaceNames,
        GetServerModuleInfo,
        GetVariableNames,
        GetChannelNames,
        GetGroupNames,
        GetStructureNames,
        GetVariable,
        GetChannel,
        GetDriverInfo,
        GetGroup,
        GetStructure,
        GetActiveVariableNames,
        SetCacheValue,          
        GetCacheValue,
        AddValueChangeListener,
        RemoveValueChangeListener,
        ForceActiveState,
        RemoveForceState,
        AddGroupInfoChangeListener,
        RemoveGroupInfoChangeListener,

        //alarm and eventlogger
        GetCurrentActiveAlarmClasses,
        GetCurrentActiveAlarmGroups,
        GetCurrentActiveAlarms,
        GetAlarmStatistics,

        //driver
        AddDriverResultsInfoChangedCallback,
        RemoveDriverResultsInfoChangedCallback,
        AddDriverItemStateChangedCallback,
        RemoveDriverItemStateChangedCallback,
        GetDriverAccessInfo,
        GetDriverAllItems,
        GetDriverCommunicationElementItems,
        GetDriverGroupInfo,
        GetDriverGroupItems,
        GetDriverGroupNames,
        GetDriverReadDataInfos,
        LogDriverDiagnosticSnapshot,

        //variable tracking
        GetVariableTrackingConfigurations,
        AddVariableTrackingConfigurations,
        RemoveVariableTrackingConfigurations
    }

    /// <summary>
    /// Each member is a distinct bit, so triggers can be combined. For example, ReadRequest |
    /// Activation gives 0x11, and a test with &amp; 0x10 picks out Activation.
    /// </summary>
    [Flags]
    public enum TrackingConfigurations
    {
        ReadRequest = 0x1,
        ChangeFromPocess = 0x2,
        WrittenByClient = 0x4,
        WrittenBySystem = 0x8,
        Activation = 0x10,
    }
}
