using System.Collections.Generic;
using System.ComponentModel;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// No constructor, so the filter lists stay null and the priorities stay 0 unless the client
  /// sends them.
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
    public int MinPriority { get; set; }

    /// <summary>
    /// Optional in stream version, mandatory in request-response version.
    /// </summary>
    [DefaultValue(-1)]
    public int MaxPriority { get; set; }

    public long MinTime { get; set; }

    public long MaxTime { get; set; }

    public string User { get; set; }
  }
}
