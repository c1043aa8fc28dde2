using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.AlarmServer;

/// <summary>
/// Alarm group definition for history alarms and events.
/// </summary>
public class StorableAlarmGroupDefinition : HistoricalAlarmGroupDefinition
{
    /// <summary>
    /// Default constructor.
    /// </summary>
    public StorableAlarmGroupDefinition(){}
}
