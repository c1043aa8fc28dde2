using RaldeRen.NetCommands;
using RaldeRen.WebGateway;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Web gateway settings kept by the Server Manager.
/// </summary>
public class RemWebGatewayConfiguration
{
    [Order(1)]
    public WebGatewayMode Mode { get; set; }

    [Order(2)]
    public int Port { get; set; }

    /// <summary>
    /// Timeout of a gateway request to the runtime.
    /// </summary>
    [Order(3)]
    public int CommunicationTimeout { get; set; }

    [Order(4)]
    public int MaxPingPongTimeDiff { get; set; }
}

/// <summary>
/// A local web server: the directory it serves on a port.
/// </summary>
public class RemWebServerConfiguration
{
    [Order(1)]
    public int Port { get; set; }

    [Order(2)]
    public string Directory { get; set; }
}
