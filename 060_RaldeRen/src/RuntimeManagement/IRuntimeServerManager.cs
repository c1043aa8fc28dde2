/*
 * Local contract for attaching a single project and then managing it through the Guid that
 * AttachSingleProject returns. That id is used to query the project's info, set its status or
 * runtime handling, and detach it. Every member is marked both Local and Execute.
 */
using RaldeRen.Communication.Authorization;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Provides access to the runtime environment controls of the remote server manager
/// </summary>
[Authorize(Local = true)]
public interface IRuntimeServerManager
{
    [Authorize(Local = true)]
    [Authorize(Role = AuthorizationRoles.Execute)]
    Guid AttachSingleProject(RemClientInformation clientInformation, string projectDirectory);

    [Authorize(Local = true)]
    [Authorize(Role = AuthorizationRoles.Execute)]
    void DetachSingleProject(Guid runtimeId, RemClientInformation clientInformation);

    [Authorize(Local = true)]
    [Authorize(Role = AuthorizationRoles.Execute)]
    RemServerProjectInfo GetServerProjectInfo(Guid runtimeId);

    [Authorize(Local = true)]
    [Authorize(Role = AuthorizationRoles.Execute)]
    void SetProjectStatus(Guid runtimeId, RemServerProjectStatus status);

    /// <summary>
    /// runtimeHandling is a flags value; for example, StopDisabled (2) combined with
    /// ConfigurationDisabled (4) gives 6.
    /// </summary>
    [Authorize(Local = true)]
    [Authorize(Role = AuthorizationRoles.Execute)]
    void SetRuntimeHandling(Guid runtimeId, RemServerManagerRuntimeHandling runtimeHandling);
}
