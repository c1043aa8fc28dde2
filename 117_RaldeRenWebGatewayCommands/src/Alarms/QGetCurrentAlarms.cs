using System.Collections.Generic;
using System.ComponentModel;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  /// <summary>
  /// QGetCurrentAlarms returns the comma separated list of Alarm States
  /// </summary>
  public class QGetCurrentAlarms : IRequestCommand
  {
    /// <summary>
    /// The priorities default to -1 on a new instance, matching DefaultValue(-1), which only marks a value
    /// for serializers.
    /// </summary>
    public string RequestID { get; set; }

    public List<string> DesiredClasses { get; set; }

    public List<string> DesiredGroups { get; set; }

    public List<string> DesiredStates { get; set; }

    /// <summary>
    /// Minimum priority that is considered. Not considered if strictly negative.<br />
    /// Optional in stream version, mandatory in request-response version.
    /// </summary>
    [DefaultValue(-1)]
    public int MinPriority { get; set; }

    /// <summary>
    /// Maximum priority that is considered. Not considered if strictly negative.<br />
    /// Optional in stream version, mandatory in request-response version.
    /// </summary>
    [DefaultValue(-1)]
    public int MaxPriority { get; set; }

    /// <summary>
    /// The DefaultValue attributes do not run here, so both priorities are set to -1. The filter lists
    /// start empty, not null.
    /// </summary>
    public QGetCurrentAlarms()
    {
      this.DesiredClasses = new List<string>();
      this.DesiredGroups = new List<string>();
      this.DesiredStates = new List<string>();
      this.MinPriority = -1;
      this.MaxPriority = -1;
    }

  }
}
