namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// Request a alarms localized param1 
  /// </summary>
  internal class QGetLocalizedParam1 : IRequestCommand
  {
    /// <summary>
    /// Reference to command (timestamp)
    /// </summary>
    public string RequestID { get; set; }

    /// <summary>
    /// Alarm message id
    /// </summary>
    public uint AlarmId { get; set; }
  }
}
