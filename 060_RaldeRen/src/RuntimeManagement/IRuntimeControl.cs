/*
 * Remote start and stop requests for a runtime, both marked with the Execute role and returning a
 * bool.
 */
using RaldeRen.Communication.Authorization;

namespace RaldeRen.RuntimeManagement;

public interface IRuntimeControl
{
    [Authorize(Role = AuthorizationRoles.Execute)]
    bool InitiateStart(ProjectShutdownMode mode);

    [Authorize(Role = AuthorizationRoles.Execute)]
    bool InitiateStop(bool forceShutdown);
}
