namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Describes the cause of an alarm statistics change notification.
/// </summary>
public enum DiagnosticAlarmStatisticsChangeCause
{
    /// <summary>
    /// A new active alarm was reported, which was not active, yet.
    /// </summary>
    New = 0,
    /// <summary>
    /// A previously deactivated alarm was set active again.
    /// </summary>
    Reactivated = 1,
    /// <summary>
    /// An already active alarm was deactivated.
    /// </summary>
    Deactivated = 2,
    /// <summary>
    /// The status of an alarm has changed to Acknowledged.
    /// </summary>
    Acknowledged = 3,
    /// <summary>
    /// Tag of an alarm was changed to Cleared.
    /// </summary>
    Cleared = 4
}
