/*
 * ChangeAlarms is a list of ChangeAlarm that is itself a command, so a batch goes out as one
 * command; each ChangeAlarm extends AlarmBase with RequestID, ID and EventType.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// ChangeEvent an Client melden
  /// </summary>
  public class ChangeAlarms : List<ChangeAlarm>, ICommand
  {
    public ChangeAlarms()
    {
    }
  }

  public class ChangeAlarm : AlarmBase, ICommand
  {
    public string RequestID { get; set; }

    public uint ID { get; set; }

    public string EventType { get; set; }
  }
}
