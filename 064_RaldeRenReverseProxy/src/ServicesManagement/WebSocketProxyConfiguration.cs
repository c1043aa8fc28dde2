namespace RaldeRen.ServicesManagement;

/// <summary>
/// One entry of the "WebSocketProxies" configuration section: a WebSocket back-end that the
/// reverse proxy forwards "/api/{Name}" (or <see cref="Path"/>) to.
/// </summary>
public class WebSocketProxyConfiguration
{
    public string Name { get; set; }

    /// <summary>
    /// The path prefix; empty means "/api/" + <see cref="Name"/>.
    /// </summary>
    public string Path { get; set; }

    /// <summary>
    /// The back-end host; empty means localhost.
    /// </summary>
    public string Host { get; set; }

    public int Port { get; set; }
}
