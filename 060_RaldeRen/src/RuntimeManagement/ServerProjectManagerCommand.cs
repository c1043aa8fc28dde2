/*
 * Command codes for the server project manager. None is 0, Error 1 and the async completion and
 * progress codes 2 to 5, followed by the operations and events from LoadProject at 6 to
 * DetachSingleProject at 16.
 */
namespace RaldeRen.RuntimeManagement;

public enum ServerProjectManagerCommand
{
    None = 0,
    Error,
    AsyncActionCompleted,
    AsyncOperationCompleted,
    AsyncOperationWithProgressCompleted,
    AsyncOperationProgress,
    LoadProject,
    UnloadProject,
    GetServerProjectInfo,
    SetProjectStatus,
    ServerProjectChanged,
    GetServerProjects,
    Shutdown,
    ShutdownRequested,
    SetRuntimeHandling,
    AttachSingleProject,
    DetachSingleProject,
}
