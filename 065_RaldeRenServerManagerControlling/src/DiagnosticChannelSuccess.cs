namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Defines whether a server tag could be opened for a diagnostic channel
/// and whether this tag provides diagnostic data.
/// </summary>
public enum DiagnosticChannelSuccess
{
    /// <summary>
    /// Tag exists and provides diagnostic information.
    /// </summary>
    Succeeded = 0,
    /// <summary>
    /// Tag does not exist on specified server.
    /// </summary>
    DoesNotExist = 1,
    /// <summary>
    /// Tag exists but does not provide diagnostic information.
    /// </summary>
    DiagnosticsNotSupported = 2
}
