/*
 * Extends IServerManagerConfiguration with web gateway settings and the list of environment
 * directories. The getters are marked View and the setter Config. GetEnvironmentDirectories
 * returns RemSpecialFolderValue items, the type that GetAbsolutePaths accepts.
 */
using RaldeRen.Communication.Authorization;
using RaldeRen.WebGateway;

namespace RaldeRen.RuntimeManagement;

[Authorize(Role = AuthorizationRoles.View)]
public interface IServerConfiguration : IServerManagerConfiguration
{
    [Authorize(Role = AuthorizationRoles.View)]
    [Authorize(Uri = "urn:TORREREL:SybeRen:Client:WebGateway")]
    RemWebGatewayConfiguration GetWebGatewayConfiguration();

    [Authorize(Role = AuthorizationRoles.Config)]
    void SetWebGatewayConfiguration(RemWebGatewayConfiguration configuration);

    [Authorize(Role = AuthorizationRoles.View)]
    [Authorize(Local = true)]
    RemSpecialFolderValue[] GetEnvironmentDirectories();
}
