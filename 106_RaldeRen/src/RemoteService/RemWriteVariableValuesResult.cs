using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// returns a collection of variable errorcodes
  /// in case the result is true the collection is always empty
  /// in case the result is false the error codes are those set for all variables that could not successfully written
  /// </summary>
  public class RemWriteVariableValuesResult
  {
    /// <summary>
    /// When this is true, ErrorCodes is expected to be empty, as stated for the type.
    /// </summary>
    [OrderAttribute(470)]
    public bool Succeeded { get; set; }


    /// <summary>
    /// Holds one entry per variable whose write failed. Only the handle and the code are reported,
    /// not the value.
    /// </summary>
    [OrderAttribute(473)]
    public RemVariableErrorCode[] ErrorCodes { get; set; }
  }
}
