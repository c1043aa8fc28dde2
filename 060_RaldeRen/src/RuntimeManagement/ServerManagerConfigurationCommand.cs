/*
 * Command codes for server manager configuration. After None (0) and Error (1), the codes 2 to 14
 * follow the members of IServerManagerConfiguration and IServerConfiguration, with
 * ConfigurationChanged at 11.
 */
namespace RaldeRen.RuntimeManagement;

public enum ServerManagerConfigurationCommand
{
    None = 0,

    Error,

    GetInfo,

    GetServerManagerConfiguration,

    SetServerManagerConfiguration,

    GetTcpEndpointConfiguration,

    SetTcpEndpointConfiguration,

    GetProjectsSearchDirectoryConfiguration,

    SetProjectsSearchDirectoryConfiguration,

    GetAbsolutePaths,

    UpdateConfiguration,

    ConfigurationChanged,

    GetWebGatewayConfiguration,

    SetWebGatewayConfiguration,

    GetEnvironmentDirectories
}
