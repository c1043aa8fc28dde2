using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Holds a limit that is either a fixed Value or the name of another variable. An empty
  /// VariableName selects the fixed Value.
  /// </summary>
  public class RemDynamicValue
  {
    /// <summary>
    /// empty string for using fixed value
    /// </summary>
    [OrderAttribute(567)]
    public string VariableName { get; set; }


    /// <summary>
    /// fixed value
    /// </summary>
    [OrderAttribute(570)]
    public object Value { get; set; }
  }
}
