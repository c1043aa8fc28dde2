/*
 * Lists how the runtime reacts to a power failure: continue, stop or shut down.
 */
namespace RaldeRen.ProjectFileModel.PowerFailure
{
    public enum PowerFailureRuntimeBehavior
    {
        Continue = 0,
        Stop = 1,
        Shutdown = 2,
    }
}
