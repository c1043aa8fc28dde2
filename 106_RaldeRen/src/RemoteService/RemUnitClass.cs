using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Unitclass struct
  /// </summary>
  public class RemUnitClass
  {

    /// <summary>
    /// Process name of the unitclass
    /// </summary>
    [OrderAttribute(620)]
    public string Name { get; set; }


    /// <summary>
    /// Database ID
    /// </summary>
    [OrderAttribute(623)]
    public int ID { get; set; }


    /// <summary>
    /// This variable indicates the current human machine interface state of the unitclass.
    /// You may change the state by changing this variable's value. State switching may be
    /// indicated by variablename,state or ([Channelname].)Variablename,state in the labeling field of the unitclass.
    /// </summary>
    [OrderAttribute(626)]
    public string VariableName { get; set; }

    /// <summary>
    /// Tells how the unit class is switched. This value is read together with VariableName.
    /// </summary>
    [OrderAttribute(629)]
    public RemUnitClassSwitchType Type { get; set; }
  }
}
