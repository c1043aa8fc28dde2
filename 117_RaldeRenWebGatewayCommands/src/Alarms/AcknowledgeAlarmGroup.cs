namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// Acknowledge an alarm-group
  /// </summary>
  public class AcknowledgeAlarmGroup : ICommand
  {
    /// <summary>
    /// Groupname
    /// </summary>
    public string GroupName { get; set; }
  }
}
