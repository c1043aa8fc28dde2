namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Local web server configuration.
/// </summary>
public sealed class WebServerConfiguration
{
    /// <summary>
    /// TCP port the web server will be listening at.
    /// </summary>
    public int Port { get; set; }

    /// <summary>
    /// File system directory the web server will host.
    /// </summary>
    public string Directory { get; set; }
}
