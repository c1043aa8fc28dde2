namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// Acknowledge an alarm
  /// </summary>
  internal class AcknowledgeAlarm : ICommand
  {
    /// <summary>
    /// Alarmname
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Alarmid
    /// </summary>
    public uint Id { get; set; }
  }
}
