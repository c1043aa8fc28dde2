using System;
using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Carries information about modified user groups.
  /// </summary>
  public class RemGroupsModifiedEventArgs : EventArgs
  {
    /// <summary>
    /// Determines the modification type (Created, Modified, Deleted)
    /// </summary>
    public RemItemModifiedCause Cause { get; set; }


    /// <summary>
    /// The modified groups
    /// </summary>
    public RemUserGroup[] Groups { get; set; }
  }
}
