using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.AlarmServer;

/// <summary>
/// Class for storable complex alarm states.
/// </summary>
public class StorableComplexAlarmState : StorableAlarmState
{
    /// <summary>
    /// Gets or sets the complex alarm definition.
    /// </summary>
    public StorableComplexAlarmDefinition AlarmDefinition { get; set; }

    /// <summary>
    /// Gets or sets the storable alarm type.
    /// </summary>
    public StorableAlarmInstanceType InstanceType { get; set; }

    /// <summary>
    /// Gets the storable alarm definition.
    /// </summary>
    /// <returns>Returns the storable definition.</returns>
    public override HistoricalAlarmDefinition GetStorableAlarmDefinition() => AlarmDefinition;
}
