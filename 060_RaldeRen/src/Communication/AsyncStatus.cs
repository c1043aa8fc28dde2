namespace RaldeRen.Communication;

/// <summary>
/// Specifies the async states.
/// </summary>
public enum AsyncStatus
{
    /// <summary>
    /// The operation is still running.
    /// </summary>
    Started,

    Completed,

    Canceled,

    Error
}
