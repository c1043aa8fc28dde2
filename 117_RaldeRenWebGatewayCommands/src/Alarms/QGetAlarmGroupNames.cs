namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// QGetAlarmGroupNames returns the comma separated list of Alarm Group Names
  /// </summary>
  internal class QGetAlarmGroupNames : IRequestCommand
  {
    /// <summary>
    /// Carries only RequestID, with no filter fields.
    /// </summary>
    public string RequestID { get; set; }
  }
}
