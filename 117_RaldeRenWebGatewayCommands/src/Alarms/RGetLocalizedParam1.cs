namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// Response to GetLocalizedParam1
  /// </summary>
  internal class RGetLocalizedParam1 : IResponseCommand
  {
    /// <summary>
    /// Reference to command (timestamp)
    /// </summary>
    public string RequestID { get; set; }

    /// <summary>
    /// Is the user logged in
    /// </summary>
    public bool Authorized { get; set; }

    /// <summary>
    /// LocalizedParam1 of alarm
    /// </summary>
    public string LocalizedParam1 { get; set; }
  }
}
