namespace RaldeRen.RuntimeManagement;

/// <summary>
/// The values are implicit ordinals, 0 to 2.
/// </summary>
public enum ProjectShutdownMode
{
    RunUntilClientsLeft,

    RunUntilStartedClientLeft,

    RunInfinite,

    ShutDownAfterLastClientOffline,
    // Used by the project runtime (109).
    Immediate = 4,
    ShutdownOnClientDisconnect = 5,
}
