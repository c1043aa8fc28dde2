using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// Remove alarms from CurrentAlarms list after acknowledgment
  /// </summary>
  internal class ReleaseCurrentAlarms : ICommand
  {
    /// <summary>
    /// ID list of alarms
    /// </summary>
    public List<string> IDs { get; set; }

    /// <summary>
    /// Default constructor
    /// </summary>
    public ReleaseCurrentAlarms()
    {
      // IDs are strings here, though ChangeAlarm carries its ID as a uint.
      this.IDs = new List<string>();
    }
  }
}
