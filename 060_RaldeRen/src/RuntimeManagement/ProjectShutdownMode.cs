/*
 * Shutdown policies 0 to 2 plus Immediate at 4; the two aliases reuse 0 and 1, so the value 3 has
 * no name.
 */
namespace RaldeRen.RuntimeManagement;

public enum ProjectShutdownMode
{
    RunUntilClientsLeft,

    RunUntilStartedClientLeft,

    RunInfinite,

    // Used by the project runtime (109).
    ShutDownAfterLastClientOffline = RunUntilClientsLeft,
    Immediate = 4,
    ShutdownOnClientDisconnect = RunUntilStartedClientLeft,
}
