using RaldeRen.Communication.Authorization;

namespace RaldeRen.ProcessManagement;

public enum PowerFailStatus
{
    None,
    QuickPowerDown, 
    PowerDown, 
    PowerCritical, 
    PowerUp,
    ExitPowerFail,
    // Used by the project runtime (109).
    Shutdown = 6,
}

#if false // ProcessStatus is built from ProcessStatus.cs (the fuller copy, with its extensions)
/// <summary>
/// Started and Restarted report this call's action; Running reports a status check.
/// </summary>
public enum ProcessStatus
{
    Unknown,
    Running,
    Started,

    Restarted,

    Exited,

    Terminated,
    ErrorStarting,
    UserLoggedOff,
}
#endif
