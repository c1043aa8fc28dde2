using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.AlarmServer;

/// <summary>
/// Base class for storable alarm states.
/// </summary>
public abstract class StorableAlarmState : HistoricalAlarmState
{
    /// <summary>
    /// Gets the storable alarm definition of the state.
    /// </summary>
    /// <returns>Returns the storable definition.</returns>
    public abstract HistoricalAlarmDefinition GetStorableAlarmDefinition();
}
