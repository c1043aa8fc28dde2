namespace RaldeRen.Communication;

/// <summary>
/// Specifies the connection states.
/// </summary>
public enum ConnectionState
{
    /// <summary>
    /// State before any connect attempt.
    /// </summary>
    Unknown,

    Connected,

    Disconnected
}
