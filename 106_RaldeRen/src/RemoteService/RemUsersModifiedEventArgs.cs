using System;
using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Carries information about modified users.
  /// </summary>
  public class RemUsersModifiedEventArgs : EventArgs
  {
    /// <summary>
    /// Determines the modification type (Created, Modified, Deleted)
    /// </summary>
    public RemItemModifiedCause Cause { get; set; }


    /// <summary>
    /// The modified users
    /// </summary>
    public RemUserInfo[] Users { get; set; }
  }
}
