using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Places that display no or incorrect data because some error has occurred usually display "&lt;#n&gt;".
  /// </summary>
  public class RemVariableErrorCode
  {
    /// <summary>
    /// Handle of the variable that failed. It pairs each error code with its variable inside the
    /// result arrays.
    /// </summary>
    [OrderAttribute(437)]
    public uint VariableHandle { get; set; }

    [OrderAttribute(440)]
    public RemVariableValueErrorCode ErrorCode { get; set; }
  }
}
