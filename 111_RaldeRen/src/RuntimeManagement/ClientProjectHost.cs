using System.Threading.Tasks;

using RaldeRen.Diagnostics;
using RaldeRen.ProcessManagement;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Provides a project host for a client project.
/// </summary>
internal class ClientProjectHost : ClientProjectHostBase<ISingleProcessManager>
{
    /// <inheritdoc/>
    public override ProjectHostHandling Handling => ProjectHostHandling.ClientApp;

    /// <summary>
    /// Initializes a new instance of the <see cref="ClientProjectHost"/> class.
    /// </summary>
    /// <param name="projectManager">The project manager.</param>
    /// <param name="projectRegistration">The project registration.</param>
    public ClientProjectHost(ServerProjectManager projectManager, RegisteredProjectSettings projectRegistration)
        : base(projectManager, projectRegistration)
    {
        // A client project serves no HTTP itself, so the port in the registration is cleared to 0
        // for every client host.
        projectRegistration.HttpPort = 0;
    }

    /// <summary>
    /// Only one runtime instance can be attached; a second attach while a runtime id is held is
    /// refused.
    /// </summary>
    public override bool AttachInstance(Guid runtimeId)
    {
        if (HasRuntimeId)
        {
            return false;
        }

        // Fire-and-forget: true means the attach was started, not that it succeeded; the outcome
        // shows up later through Status and the project-changed event.
        AttachInstanceAsync(runtimeId);

        return true;
    }

    /// <summary>
    /// async void, so no exception may leave it: one thrown here is traced and the attach ends as
    /// failed, since AttachInstance's caller does not observe it.
    /// </summary>
    private async void AttachInstanceAsync(Guid runtimeId)
    {
        try
        {
            // Check if the application is really running
            if (ProcessManager is ISingleProcessManager processManager &&
                await processManager.GetStatusAsync() == ProcessStatus.ProjectHostRunning)
            {
                // An already running process manager is reused and the id is bound without creating
                // a new manager.
                Status = RemServerRuntimeStatus.Running;
                SetRuntimeInstanceGuid(runtimeId);
            }
            else
            {
                Status = RemServerRuntimeStatus.Starting;
                // Raised before the awaits so listeners see ProjectStarting while the attach is
                // pending.
                ServerProjectManager.FireServerProjectChanged(this);

                // A null result from initialization is treated like a failed attach below.
                processManager = await InitializeProcessManagerAsync(ProjectKey, false, false);
                // Try to attach process manager to process
                if (await (processManager?.AttachIfRunningAsync(runtimeId) ?? Task.FromResult(false)))
                {
                    Status = RemServerRuntimeStatus.Running;
                    SetRuntimeInstanceGuid(runtimeId);
                }
                else
                {
                    Status = RemServerRuntimeStatus.Stopped;

                    // A failed attach is reported as an invalid executable path, because the
                    // process is looked up from that path.
                    ServerProjectManager.TraceSource.TraceError(RuntimeManagementTraceGroups.ApplicationProcessStart, $"Cannot attach instance to projectHost '{ProjectKey}'. Executable path ('{Configuration.ExecutablePath}') is invalid.");
                }
            }
        }
        catch (Exception ex)
        {
            // An attach that throws ends as a failed attach: the host is left stopped and the
            // final status below is still raised.
            Status = RemServerRuntimeStatus.Stopped;
            ServerProjectManager.TraceSource.Write(ex);
        }

        // Raised on every outcome so listeners always receive the final status.
        ServerProjectManager.FireServerProjectChanged(this);
    }

    /// <inheritdoc/>
    public override bool DetachInstance(Guid clientId)
    {
        // Only the currently attached runtime may detach; any other id is ignored.
        if (clientId != RuntimeId)
        {
            return false;
        }

        return base.DetachInstance(clientId);
    }

    /// <inheritdoc/>
    protected override Task<Tuple<ISingleProcessManager, Guid?>> CreateNewProcessManagerAsync(
        string projectKey,
        bool projectStartOnUserSession,
        bool executingAutostart,
        ServerManagerSettings settings)
    {
        // Client hosts never get a runtime id from process creation; it is only set later by
        // AttachInstance.
        return Task.FromResult(Tuple.Create(this.ServerProjectManager.Settings.ProcessManagerFactory.Create<ISingleProcessManager>(), (Guid?)null));
    }

    /// <inheritdoc/>
    protected override void OnUpdateAssemblyDirectory(ISingleProcessManager processManager)
    {
        base.OnUpdateAssemblyDirectory(processManager);

        // The process manager is pointed at the executable's own folder and file name, so the base
        // call must refresh ExecutablePath first.
        processManager.SetAssemblyDirectory(Path.GetDirectoryName(Configuration.ExecutablePath));
        processManager.AssemblyName = Path.GetFileNameWithoutExtension(Configuration.ExecutablePath);
    }
}
