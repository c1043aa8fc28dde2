namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// Acknowledge all alarms
  /// </summary>
  public class AcknowledgeAllAlarms : ICommand
  {
  }
}
