using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.AlarmServer;

/// <summary>
/// Class for storable bit alarm states.
/// </summary>
public class StorableBitAlarmState : StorableAlarmState
{
    /// <summary>
    /// Gets or sets the bit alarm definition.
    /// </summary>
    public StorableBitAlarmDefinition AlarmDefinition { get; set; }

    /// <summary>
    /// Gets the storable alarm definition.
    /// </summary>
    /// <returns>Returns the storable definition.</returns>
    public override HistoricalAlarmDefinition GetStorableAlarmDefinition() => AlarmDefinition;
}
