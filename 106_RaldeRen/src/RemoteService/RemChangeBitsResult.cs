using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// returns a collection of variable errorcodes
  /// in case the result is true the collection is always empty
  /// in case the result is false the error codes are those set for all variables whose bits could not successfully changed
  /// </summary>
  public class RemChangeBitsResult
  {
    /// <summary>
    /// When this is true, ErrorCodes is expected to be empty.
    /// </summary>
    [OrderAttribute(667)]
    public bool Succeeded { get; set; }

    /// <summary>
    /// Holds one entry per variable whose bits could not be changed.
    /// </summary>
    [OrderAttribute(669)]
    public RemVariableErrorCode[] ErrorCodes { get; set; }
  }
}
