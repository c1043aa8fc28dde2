namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Information object for a local web server.
/// </summary>
public sealed class WebServerInfo
{
    /// <summary>
    /// The file system directory the web server is hosting.
    /// </summary>
    public string Directory { get; set; }

    /// <summary>
    /// The TCP port the web server is listening at.
    /// </summary>
    public int Port { get; set; }

    /// <summary>
    /// The identity of the user that requested the web server to be hosted.
    /// </summary>
    public string Owner { get; set; }

    /// <summary>
    /// True if the web server is configured using HTTPS, otherwise false.
    /// </summary>
    public bool IsSecure { get; set; }
}
