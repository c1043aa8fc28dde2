using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// returns a collection of variable errorcodes
  /// in case the result is true the collection is always empty
  /// in case the result is false the error codes are those set for all variables that could not successfully detached
  /// </summary>
  public class RemDetachResult
  {
    /// <summary>
    /// When this is true, ErrorCodes is expected to be empty, as stated for the type.
    /// </summary>
    [OrderAttribute(459)]
    public bool Succeeded { get; set; }

    /// <summary>
    /// Holds one entry per variable that failed to detach. It is empty on success.
    /// </summary>
    [OrderAttribute(462)]
    public RemVariableErrorCode[] ErrorCodes { get; set; }
    }
}
