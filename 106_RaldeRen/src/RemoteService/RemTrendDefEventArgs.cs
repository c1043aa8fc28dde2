using System;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Raised when a trend definition changes. Cause tells whether it was created, deleted or
  /// modified.
  /// </summary>
  public class RemTrendDefEventArgs : EventArgs
  {
    /// <summary>
    /// the archive the trenddefinition is contained by
    /// </summary>
    public string Archive { get; set; }


    /// <summary>
    /// who modified the trend
    /// </summary>
    public string ModifiedBy { get; set; }


    /// <summary>
    /// The trenddefinition modification-cause (created, deleted modified)
    /// </summary>
    public RemItemModifiedCause Cause { get; set; }


    /// <summary>
    /// the trenddefinition
    /// </summary>
    public RemTrendDef TrendDefinition { get; set; }
  }
}
