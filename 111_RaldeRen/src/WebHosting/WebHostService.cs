/*
 * Hosts static web directories by starting one web server process per config and keeps the list of
 * what is hosted. The hostConfigs list and the processManagers dictionary hold the same configs.
 * InternalHost adds to both, and Unhost removes from both before it awaits anything. Persistent
 * configs are also saved to or removed from the server manager configuration. WebHostChanged fires
 * after a process starts or waits, and after a hosted process is shut down.
 */
using System.Net.NetworkInformation;
using RaldeRen.Communication;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.WebHosting;

internal class WebHostService : IWebHostService
{
    internal ServerManagerSettings Settings => this.serverProjectManager.Settings;
    private readonly List<WebHostConfig> hostConfigs = new();
    private readonly Dictionary<WebHostConfig, WebServerProcessManager> processManagers = new();
    private readonly ServerProjectManager serverProjectManager;
    /// <summary>
    /// Stays null until Initialize stores the in-process channel.
    /// </summary>
    private ChannelClient channelClient = null!;

    public WebHostService(ServerProjectManager serverProjectManager, WebHostConfigCollection configuration)
    {
        this.serverProjectManager = serverProjectManager;
        // Configs supplied at construction are hosted directly, skipping the directory and port
        // checks that Host applies.
        foreach (var config in configuration)
        {
            this.InternalHost(config);
        }
    }

    public bool IsPortAvailable(int port)
    {
        // A port counts as available only if no hosted config uses it and no active TCP listener
        // is bound to it.
        return this.hostConfigs.All(nfo => nfo.Port != port) && !IsPortInUse(port);
    }

    public bool Host(WebHostConfig config)
    {
        // A config whose directory and port are both already hosted counts as success and is not
        // started a second time.
        if (this.hostConfigs.Any(cfg => cfg.Directory == config?.Directory && cfg.Port == config?.Port))
        {
            return true;
        }

        if (config is null ||
            string.IsNullOrWhiteSpace(config.Directory) ||
            !Directory.Exists(config.Directory) ||
            !this.IsPortAvailable(config.Port))
        {
            return false;
        }

        if (config.IsPersistent)
        {
            // The configuration update is started but not awaited, so hosting continues at once.
            this.serverProjectManager.ModifyConfigurationAsync(cfg =>
            {
                cfg.WebHostConfigs.Add(config);
                cfg.WebHostConfigs.Save(this.serverProjectManager.Settings);
                return Task.FromResult(false);
            });
        }

        return this.InternalHost(config);
    }

    private bool InternalHost(WebHostConfig config)
    {
        this.hostConfigs.Add(config);

        var pm = new WebServerProcessManager(
            new WebServerProcessParameters { Directory = config.Directory, Port = config.Port, CertificateThumbprint = config.CertificateThumbprint, DisableCache = config.DisableCache, Guid = Guid.NewGuid().ToString() },
            this.serverProjectManager.Settings);
        this.processManagers.Add(config, pm);
        // The start is not awaited, so true is returned before the process is running. The Hosted
        // event follows only if the status becomes Started or Waiting.
        _ = pm.StartAsync().ContinueWith(task =>
        {
            if (task.Result is ProcessManagement.ProcessStatus.Started or ProcessManagement.ProcessStatus.Waiting)
            {
                this.WebHostChanged?.Invoke(this, new()
                {
                    Cause = WebHostChangedChangeCause.Hosted,
                    Config = config
                });
            }
        });

        return true;
    }

    public void UnhostByDirectory(string directory)
    {
        // The matches are copied first because Unhost removes from hostConfigs while the loop
        // runs.
        foreach (var config in this.hostConfigs.Where(nfo => nfo.Directory == directory).ToArray())
        {
            this.Unhost(config);
        }
    }

    public void UnhostByPort(int port)
    {
        // Only the first config on this port is unhosted. If none matches, null is passed and
        // Unhost returns at once.
        var config = this.hostConfigs.FirstOrDefault(nfo => nfo.Port == port);
        this.Unhost(config);
    }

    private async void Unhost(WebHostConfig? config)
    {
        if (config is null)
        {
            return;
        }

        // Both collections drop the config before any await, so lookups made during shutdown no
        // longer see it.
        this.hostConfigs.Remove(config);
        var hasManager = this.processManagers.Remove(config, out var manager);
        try
        {
            if (config.IsPersistent)
            {
                await this.serverProjectManager.ModifyConfigurationAsync(smConfig =>
                {
                    smConfig.WebHostConfigs.RemoveAll(cfg =>
                        cfg.Directory == config.Directory && cfg.Port == config.Port);
                    smConfig.WebHostConfigs.Save(this.Settings);
                    return Task.FromResult(false);
                });
            }
            // The Deleted event is raised only when a process manager existed and has been shut
            // down.
            if (!hasManager || manager is null)
            {
                return;
            }

            await manager.ShutdownAsync(TimeSpan.FromSeconds(10));

            this.WebHostChanged?.Invoke(this, new()
            {
                Cause = WebHostChangedChangeCause.Deleted,
                Config = config
            });
        }
        catch (Exception ex)
        {
            // Errors cannot reach a caller of this method, so they are traced here.
            ServerProjectManager.TraceSource.Write(ex);
        }
    }

    public void UnhostByOwner(string owner)
    {
        foreach (var config in this.hostConfigs.Where(nfo => nfo.Owner == owner).ToArray())
        {
            this.Unhost(config);
        }
    }

    public WebHostInfo[] GetHostingInfosByDirectory(string directory)
    {
        return this.hostConfigs.Where(nfo => nfo.Directory == directory)
            .Select(WebHostConfigExtensions.ToWebHostInfo).ToArray();
    }

    public WebHostInfo? GetHostingInfoByPort(uint port)
    {
        var config = this.hostConfigs.FirstOrDefault(nfo => nfo.Port == port);
        return config?.ToWebHostInfo();
    }

    public WebHostInfo[] GetHostingInfosByOwner(string owner)
    {
        return this.hostConfigs.Where(nfo => nfo.Owner == owner)
            .Select(WebHostConfigExtensions.ToWebHostInfo).ToArray();
    }

    public WebHostInfo[] GetHostingInfos()
    {
        return this.hostConfigs.Select(WebHostConfigExtensions.ToWebHostInfo).ToArray();
    }

    public event EventHandler<WebHostChangedEventArgs>? WebHostChanged;

    private static bool IsPortInUse(int port)
    {
        // Zero or negative ports are never reported as in use.
        if (port <= 0)
        {
            return false;
        }

        var isAvailable = false;
        var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

        var tcpListeners = ipGlobalProperties.GetActiveTcpListeners();
        foreach (var tcpListener in tcpListeners)
        {
            if (tcpListener.Port == port)
            {
                isAvailable = true;
                break;
            }
        }

        return isAvailable;
    }

    public async Task ExitAsync()
    {
        // One token bounds all shutdowns together to five seconds.
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));

        await Task.WhenAll(
            this.processManagers.Values.Select(pm => pm.ShutdownAsync(cts.Token))
        ).ConfigureAwait(false);
    }

    public void Initialize(ChannelClient inProcChannel)
    {
        this.channelClient = inProcChannel;
    }
}
