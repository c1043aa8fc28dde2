namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// QGetAlarmClassNames returns the comma separated list of Alarm Class Names
  /// </summary>
  internal class QGetAlarmClassNames : IRequestCommand
  {
    /// <summary>
    /// Carries only RequestID, with no filter fields.
    /// </summary>
    public string RequestID { get; set; }
  }
}
