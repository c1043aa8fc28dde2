/*
 * Client project control: the interface requires View, while starting a project by version and
 * name or closing it by key requires Execute.
 */
using System.Threading.Tasks;
using RaldeRen.Communication.Authorization;

namespace RaldeRen.RuntimeManagement;

[Authorize(Role = AuthorizationRoles.View)]
public interface IClientProjectManager
{
    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<RemLoadProjectInformation> StartProject(RemClientInformation client, string version, string projectName);

    [Authorize(Role = AuthorizationRoles.Execute)]
    Task CloseProject(RemClientInformation client, string projectKey);
}
