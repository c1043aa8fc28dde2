namespace RaldeRen.ProcessManagement;

/// <summary>
/// The runtime process of an MDB project: the project server "SybeRen.Server.Mdb" (036) in the
/// folder the project host sets, started like the server runtime.
/// </summary>
public class MdbRuntimeServerProcessManager : RuntimeServerProcessManager, IMdbRuntimeServerProcessManager
{
    public MdbRuntimeServerProcessManager()
    {
        Name = RuntimeServerProcessConstants.MdbRuntimeAssemblyName;
    }

    public bool RunProjectOnCurrentUserSession { get; set; }
}
