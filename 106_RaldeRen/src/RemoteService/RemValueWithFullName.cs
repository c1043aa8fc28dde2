using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// The value of a variable.
  /// </summary>
  public class RemValueWithFullName
  {
    /// <summary>
    /// Name of the variable
    /// </summary>
    [OrderAttribute(735)]
    public string VariableFullName { get; set; }

    /// <summary>
    /// Value
    /// </summary>
    [OrderAttribute(738)]
    public object Value { get; set; }

    /// <summary>
    /// Records which source made the change, carried along with the value.
    /// </summary>
    [OrderAttribute(741)]
    public RemChangeSources ChangeSource { get; set; }
  }
}
