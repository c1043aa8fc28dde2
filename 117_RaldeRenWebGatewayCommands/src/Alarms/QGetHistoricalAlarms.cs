using System.Collections.Generic;
using System.ComponentModel;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  public class QGetHistoricalAlarms : IRequestCommand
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

    /// <summary>
    /// Filters by one user name, unlike the Users list in the logging queries.
    /// </summary>
    public string User { get; set; }

    /// <summary>
    /// The filter lists start empty. MinPriority and MaxPriority still start at 0, not -1.
    /// </summary>
    public QGetHistoricalAlarms()
    {
      this.DesiredClasses = new List<string>();
      this.DesiredGroups = new List<string>();
      this.DesiredStates = new List<string>();
    }

  }
}
