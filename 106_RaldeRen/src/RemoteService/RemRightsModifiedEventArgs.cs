using System;
using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Carries information about modified user rights.
  /// </summary>
  public class RemRightsModifiedEventArgs : EventArgs
  {
    /// <summary>
    /// Determines the modification type (Created, Modified, Deleted)
    /// </summary>
    public RemItemModifiedCause Cause { get; set; }


    /// <summary>
    /// The modified rights
    /// </summary>
    public RemRight[] Rights { get; set; }
  }
}
