namespace RaldeRen.ServerManager.Controlling;

using System;
using System.Collections.Generic;

/// <summary>
/// Mutable configuration of the WebGatewayManager
/// </summary>
public sealed class WritableWebGatewayConfiguration
{
    /// <summary>
    /// Mode of the WebGateway.
    /// </summary>
    [Obsolete("Only the 'WebSocket' mode is valid.", false)]
    public WebGatewayMode Mode { get; set; }

    /// <summary>
    /// Number of TCP port the WebGateway is listening at.
    /// </summary>
    public int Port { get; set; }

    /// <summary>
    /// Local web server configurations.
    /// </summary>
    [Obsolete(
        "Web servers are not managed by the WebGateway anymore. Use ServerManagerControl.GetWebServerControlAsync instead.",
        true)]
    public List<WebServerConfiguration> WebServerConfigurations { get; internal set; }
}
