/*
 * Result payload with a RequestID, an Alarms list the constructor creates empty, and a separate
 * Count that this class does not keep in step with Alarms.Count.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// ChangeEvent an Client melden
  /// </summary>
  public class HistoricalAlarms : ICommand
  {
    public string RequestID { get; set; }

    public List<HistoricalAlarm> Alarms { get; set; }

    public int Count { get; set; }

    public HistoricalAlarms()
    {
      this.Alarms = new List<HistoricalAlarm>();
    }
  }
}
