using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.AlarmServer;

/// <summary>
/// Alarm definition for history alarms and events.
/// </summary>
public class StorableBitAlarmDefinition : HistoricalBitAlarmDefinition
{
    /// <summary>
    /// The alarm group definition of the bit alarm definition.
    /// </summary>
    public StorableAlarmGroupDefinition GroupDefinition { get; set; }

    /// <summary>
    /// The alarm class definition of the bit alarm definition.
    /// </summary>
    public StorableClassDefinition ClassDefinition { get; set; }
}
