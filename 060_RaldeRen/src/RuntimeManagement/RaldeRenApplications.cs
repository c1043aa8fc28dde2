/*
 * Application kinds numbered by declaration order from ServerManager at 0 to MelveLor at 12, so
 * inserting a member shifts every later value.
 */
namespace RaldeRen.RuntimeManagement;

public enum RaldeRenApplications : int
{
    ServerManager,

    ServerManagerUi,

    ProjectServer,

    ProjectServer73,

    ProjectServerMdb,

    OpcUaServer,

    OpcUaServerLink,

    WebGateway,

    WebGatewayHandler,

    WebServer,

    WebServices,

    Client,

    MelveLor
}
