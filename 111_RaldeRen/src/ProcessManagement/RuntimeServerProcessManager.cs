using System.Diagnostics;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProcessManagement;

/// <summary>
/// The runtime process of one project: the project server "SybeRen.Server" in the runtime folder
/// the project host sets, started with the project's <see cref="RuntimeProcessParameters"/>.
/// </summary>
public class RuntimeServerProcessManager : ProcessManager<RuntimeProcessParameters>, IRuntimeServerProcessManager
{
    public const string AssemblyName = "SybeRen.Server";

    public RuntimeServerProcessManager()
    {
        Name = AssemblyName;
    }

    public PowerFailSender PowerFailSender { get; private set; }

    /// <summary>
    /// Attaches to a project server that was started by a debugger, found by its process name.
    /// </summary>
    public bool AttachToDebugProcess()
    {
        var process = Process.GetProcessesByName(Name).FirstOrDefault();
        return process != null && AttachAsync(process).GetAwaiter().GetResult() == ProcessStatus.Running;
    }

    public Task InitializePowerFailAsync(Guid guid)
    {
        PowerFailSender = new PowerFailSender(guid);
        return Task.CompletedTask;
    }
}
