using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Items
{
  /// <summary>
  /// ChangeEvent an Client melden
  /// </summary>
  public class ChangeItems : List<ChangeItem>, ICommand
  {
    /// <summary>
    /// A list of ChangeItem, so several changes travel as one command.
    /// </summary>
    public ChangeItems()
    {
    }
  }
}
