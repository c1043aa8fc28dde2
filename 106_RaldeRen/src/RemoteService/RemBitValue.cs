using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Request to set a single bit. Number selects the bit, and ArrayIndex addresses the element when
  /// the variable is an array.
  /// </summary>
  public class RemBitValue
  {
    /// <summary>
    /// handle of the variable
    /// </summary>
    [OrderAttribute(652)]
    public uint VariableHandle { get; set; }

    /// <summary>
    ///  value  of the  bit
    /// </summary>
    [OrderAttribute(654)]
    public bool Value { get; set; }


    /// <summary>
    /// the bitnumber of the variable to be changed
    ///</summary>
    [OrderAttribute(656)]
    public int Number { get; set; }

    /// <summary>
    /// the arrayindex of the variable to be changed
    /// </summary>
    [OrderAttribute(658)]
    public int[] ArrayIndex { get; set; }

    /// <summary>
    /// The member name is lowercase, unlike its siblings. Renaming it would break callers that use
    /// this name.
    /// </summary>
    [OrderAttribute(660)]
    public RemChangeSources changeSources { get; set; }
  }
}
