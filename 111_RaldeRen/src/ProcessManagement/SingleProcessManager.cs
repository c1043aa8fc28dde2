using System.Diagnostics;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProcessManagement;

/// <summary>
/// The executable of a client or single project: the project host names it
/// (<see cref="AssemblyName"/>, <see cref="ProcessManager{TPp}.SetAssemblyDirectory"/>); it is started
/// without arguments, and one already running from that path is attached instead.
/// </summary>
public class SingleProcessManager : ProcessManager<RuntimeProcessParameters>, ISingleProcessManager
{
    public string AssemblyName
    {
        set => Name = value;
    }

    /// <summary>
    /// Attaches to a running process of the executable's file (its process name differs between
    /// platforms: without ".exe" on Windows, the whole file name elsewhere).
    /// </summary>
    public async Task<bool> AttachIfRunningAsync(Guid runtimeInstanceGuid)
    {
        string assemblyPath = GetAssemblyPath();
        foreach (var process in Process.GetProcesses())
        {
            try
            {
                if (assemblyPath != null && string.Equals(process.MainModule?.FileName, assemblyPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    return await AttachAsync(process).ConfigureAwait(false) == ProcessStatus.Running;
                }
            }
            catch (Exception)
            {
                // A process of another user or one that just ended is not ours to attach.
            }

            process.Dispose();
        }

        return false;
    }

    /// <summary>
    /// A running executable started or attached here is the project host's running application.
    /// </summary>
    async Task<ProcessStatus> ISingleProcessManager.GetStatusAsync()
    {
        var status = await GetStatusAsync().ConfigureAwait(false);
        return status == ProcessStatus.Running ? ProcessStatus.ProjectHostRunning : status;
    }
}
