using System.Collections.Generic;
using System.ComponentModel;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// No constructor, so the filter lists stay null unless the client sends them; the priorities
  /// start at -1 (not considered), as their DefaultValue says.
  /// </summary>
  public class QGetHistoricalAlarmsStream : IRequestCommand
  {
    public string RequestID { get; set; }

    public List<string> DesiredClasses { get; set; }

    public List<string> DesiredGroups { get; set; }

    public List<string> DesiredStates { get; set; }

    /// <summary>
    /// Optional in stream version, mandatory in request-response version.
    /// </summary>
    [DefaultValue(-1)]
    public int MinPriority { get; set; } = -1;

    /// <summary>
    /// Optional in stream version, mandatory in request-response version.
    /// </summary>
    [DefaultValue(-1)]
    public int MaxPriority { get; set; } = -1;

    public long MinTime { get; set; }

    public long MaxTime { get; set; }

    public string User { get; set; }
  }
}
