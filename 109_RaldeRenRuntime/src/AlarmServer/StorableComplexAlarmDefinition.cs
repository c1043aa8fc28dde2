using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.AlarmServer;

/// <summary>
/// Alarm definition for history alarms and events.
/// </summary>
public class StorableComplexAlarmDefinition : HistoricalComplexAlarmDefinition
{
    /// <summary>
    /// The alarm group definition of the complex alarm definition.
    /// </summary>
    public StorableAlarmGroupDefinition GroupDefinition { get; set; }
}

/// <summary>
/// Alarm instance type.
/// </summary>
public class StorableAlarmInstanceType : HistoricalAlarmInstanceType
{
    /// <summary>
    /// The alarm classdefinition of the instance type.
    /// </summary>
    public StorableClassDefinition ClassDefinition { get; set; }
}
