using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// returns a collection of variable errorcodes
  /// in case the result is true the collection is always empty
  /// in case the result is false the error codes are those set for all variables that could not successfully attached or detached
  /// </summary>
  public class RemChangeActivationResult
  {
    /// <summary>
    /// Covers attach and detach together. False means either list may contain entries.
    /// </summary>
    [OrderAttribute(675)]
    public bool Succeeded { get; set; }

    [OrderAttribute(677)]
    public RemVariableErrorCode[] AttachErrorCodes { get; set; }

    /// <summary>
    /// Failures are kept apart from AttachErrorCodes, so callers can tell which direction failed.
    /// </summary>
    [OrderAttribute(679)]
    public RemVariableErrorCode[] DetachErrorCodes { get; set; }
  }
}
