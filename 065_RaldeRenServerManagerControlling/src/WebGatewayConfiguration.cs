namespace RaldeRen.ServerManager.Controlling;

using System;
using System.Collections.Generic;
using RaldeRen.ProcessManagement;

/// <summary>
/// Configuration of the <see cref="WebGatewayControl"/>.
/// </summary>
public sealed class WebGatewayConfiguration
{
    /// <summary>
    /// Mode of the WebGateway.
    /// </summary>
    [Obsolete("Mode is deprecated and no longer has any use.", false)]
    public WebGatewayMode Mode { get; internal set; }

    /// <summary>
    /// Number of TCP port the WebGateway is listening at.
    /// </summary>
    public int Port { get; internal set; }

    /// <summary>
    /// Local web server configurations.
    /// </summary>
    [Obsolete("Web servers are not managed by the WebGateway anymore.", true)]
    public List<WebServerConfiguration> WebServerConfigurations { get; internal set; }
}
