/*
 * Acts as a server module that fails every lifecycle step. Each of its six calls completes at once
 * with a StatusInfo that carries ErrorOnStarting and the component's short type name. Name and
 * Description both come from the wrapped component through TypeName, so each status names the
 * component it belongs to. No step uses the object service, files, project or cancellation token
 * it receives.
 */
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.RuntimeFile;

namespace RaldeRen.Runtime.Internals.Extensions;

internal class DummyErrorServer : IServerModule, IServerInfo
{
    private readonly IRuntimeComponent runtimeComponent;
    public string Name => runtimeComponent.TypeName();

    public string Description => runtimeComponent.TypeName();

    public string Version => string.Empty;

    /// <summary>
    /// Reads always return the component's value, and assignments are discarded, so the start order
    /// cannot drift from the component.
    /// </summary>
    public int StartOrder { get => runtimeComponent.StartOrder; set { } }

    internal DummyErrorServer(IRuntimeComponent runtimeComponent)
    {
        this.runtimeComponent = runtimeComponent;
    }

    public Task<StatusInfo> CreateAsync(IObjectService objectService, IRuntimeObjectFile runtimeObjectFile, ProjectFile projectFile, CancellationToken cancellation)
    {
        // The result is an already completed task, so awaiting it does no work.
        return Task.FromResult(new StatusInfo { ServerName = Name, Status = RuntimeManagement.RemServerRuntimeStatus.ErrorOnStarting });
    }

    public Task<StatusInfo> InitializeAsync(CancellationToken cancellation)
    {
        return Task.FromResult(new StatusInfo { ServerName = Name, Status = RuntimeManagement.RemServerRuntimeStatus.ErrorOnStarting });
    }

    public Task<StatusInfo> ActivateAsync(CancellationToken cancellation)
    {
        return Task.FromResult(new StatusInfo { ServerName = Name, Status = RuntimeManagement.RemServerRuntimeStatus.ErrorOnStarting });
    }

    public Task<StatusInfo> DeactivateAsync()
    {
        return Task.FromResult(new StatusInfo { ServerName = Name, Status = RuntimeManagement.RemServerRuntimeStatus.ErrorOnStarting });
    }

    public Task<StatusInfo> ExitAsync()
    {
        return Task.FromResult(new StatusInfo { ServerName = Name, Status = RuntimeManagement.RemServerRuntimeStatus.ErrorOnStarting });
    }

    public Task<StatusInfo> GetStatusAsync()
    {
        return Task.FromResult(new StatusInfo { ServerName = Name, Status = RuntimeManagement.RemServerRuntimeStatus.ErrorOnStarting });
    }
}
