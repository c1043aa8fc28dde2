namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// Acknowledge an alarm-class
  /// </summary>
  public class AcknowledgeAlarmClass : ICommand
  {
    /// <summary>
    /// Classname
    /// </summary>
    public string ClassName { get; set; }
  }
}
