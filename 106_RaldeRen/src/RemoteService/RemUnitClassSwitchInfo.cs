using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Description of the variable used to switch the unitclass displayed by a variable.
  /// Full Variablename in short notation. Format: VariableName [subscript] . Member [subscript]...
  /// Notation of Channel and Parameters is not allowed
  /// </summary>
  public class RemUnitClassSwitchInfo
  {
    /// <summary>
    /// Must use the short notation, without channel or parameters.
    /// </summary>
    [OrderAttribute(643)]
    public string VariableName { get; set; }

    /// <summary>
    /// Switch type that applies to the variable named above.
    /// </summary>
    [OrderAttribute(646)]
    public RemUnitClassSwitchType Type { get; set; }
  }
}
