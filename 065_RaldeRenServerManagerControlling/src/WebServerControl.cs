namespace RaldeRen.ServerManager.Controlling;

using System.Linq;
using System.Threading.Tasks;
using RaldeRen.WebHosting;

/// <summary>
/// Controls the lifetime of local web servers.
/// </summary>
public sealed class WebServerControl
{
    private readonly IWebHostService webHostServiceProxy;

    /// <summary>
    /// Thin asynchronous wrapper; each method runs one synchronous proxy call on the thread pool.
    /// </summary>
    internal WebServerControl(IWebHostService webHostServiceProxy)
    {
        this.webHostServiceProxy = webHostServiceProxy;
    }

    /// <summary>
    /// Starts a new web server hosting a specific file system directory.
    /// </summary>
    /// <param name="directory">File system directory to be hosted by the new web server.</param>
    /// <param name="port">TCP port the new web server is listening at.</param>
    /// <param name="disableCache">True if the web server is not to provide cacheable resources to web browsers; 
    /// otherwise, false.</param>
    /// <returns>A bool value indicating if the web server was started successfully.</returns>
    public Task<bool> StartWebServerAsync(string directory, int port, bool disableCache = false)
    {
        // The returned flag is the host service's own success result; a remote failure that throws
        // surfaces through the task instead.
        return Task.Run(() => this.webHostServiceProxy.Host(new WebHostConfig
        {
            Directory = directory,
            Port = port,
            DisableCache = disableCache,
        }));
    }

    /// <summary>
    /// Stops a running web server with a specific TCP port.
    /// </summary>
    /// <param name="port">TCP port of the web server to be stopped.</param>
    public Task StopWebServerAsync(int port)
    {
        // Servers are addressed either by port or by directory; both overloads go to the same host
        // service.
        return Task.Run(() => this.webHostServiceProxy.UnhostByPort(port));
    }

    /// <summary>
    /// Stops a running web server with a specific file system directory.
    /// </summary>
    /// <param name="directory">File system directory of the web server to be stopped.</param>
    public Task StopWebServerAsync(string directory)
    {
        return Task.Run(() => this.webHostServiceProxy.UnhostByDirectory(directory));
    }

    /// <summary>
    /// Gets information about all running local web servers.
    /// </summary>
    /// <returns>An array of <see cref="WebServerInfo"/> instances.</returns>
    public async Task<WebServerInfo[]> GetRunningWebServerInfosAsync()
    {
        // Results are copied into public WebServerInfo objects so the remote hosting types stay
        // internal.
        return (await Task.Run(() => this.webHostServiceProxy.GetHostingInfos()).ConfigureAwait(false))
            .Select(hi => new WebServerInfo
            {
                Directory = hi.Directory,
                Port = hi.Port,
                Owner = hi.Owner,
                IsSecure = hi.IsSecure
            })
            .ToArray();
    }
}
