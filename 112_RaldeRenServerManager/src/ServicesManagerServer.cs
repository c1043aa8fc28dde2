/*
 * Serves remote callers over the service servers given at construction, finding each one by its
 * process name. A configuration or autostart change goes through the project manager's
 * ModifyConfigurationAsync, and only when that reports success is an event raised:
 * ConfigurationChanged with the service's new JSON, or StatusChanged with the flag and the current
 * status. Status changes of each process are forwarded as StatusChanged too, so listeners get one
 * event stream.
 */
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;
using RaldeRen.Services.ServerManagement;
using RaldeRen.ServicesManagement;

namespace RaldeRen.ServerManager;

#nullable enable

/// <summary>
/// Serves IServicesManager on the Server Manager's channel over its service servers (web gateway,
/// OPC UA server, web services), each named by its program: status, autostart flag and
/// configuration; changes are saved in the Server Manager's configuration.
/// </summary>
internal class ServicesManagerServer : IServicesManager
{
    private readonly ServerProjectManager projectManager;
    private readonly (IProcessManager Process, IServiceServerProcess Service)[] servers;

    internal ServicesManagerServer(ServerProjectManager projectManager, IEnumerable<(IProcessManager Process, IServiceServerProcess Service)> servers)
    {
        this.projectManager = projectManager;
        // ToArray fixes the set of servers once, so lookups and status queries don't enumerate the
        // caller's sequence again.
        this.servers = servers.ToArray();
        foreach (var server in this.servers)
        {
            // The handler is an async lambda on an event, so the forwarded event is raised only
            // after the autostart flag has been read, which can be after the original event has
            // returned; the process name becomes the service name that GetService matches.
            server.Process.StatusChanged += async (_, e) => StatusChanged?.Invoke(this, new RemStatusChangedEventArgs
            {
                ServiceName = server.Process.Name,
                Timestamp = e.Timestamp,
                AutostartEnabled = await server.Service.GetStartEnabledAsync().ConfigureAwait(false),
                CurrentStatus = e.CurrentStatus
            });
        }
    }

    public event EventHandler<RemServerConfigurationChangedEventArgs>? ConfigurationChanged;

    public event EventHandler<RemStatusChangedEventArgs>? StatusChanged;

    /// <summary>
    /// For an unknown name, FirstOrDefault gives the default tuple, whose Service is null, so
    /// callers get null instead of an exception; with duplicate names the first server wins.
    /// </summary>
    private IServiceServerProcess? GetService(string serviceName) => servers.FirstOrDefault(s => s.Process.Name == serviceName).Service;

    public Task<string?> GetConfigurationAsync(string serviceName) => GetService(serviceName)?.GetConfigurationAsync() ?? Task.FromResult<string?>(null);

    /// <summary> A changed value is saved, the service takes it up, and ConfigurationChanged carries its new configuration. </summary>
    public async Task<bool> SetConfigurationAsync(string serviceName, string propertyPath, object value)
    {
        var service = GetService(serviceName);
        // An unknown service skips the modification; a false result from ModifyConfigurationAsync
        // returns false without any event.
        if (service == null || !await projectManager.ModifyConfigurationAsync(config => service.SetConfigurationAsync(config, propertyPath, value)).ConfigureAwait(false))
        {
            return false;
        }

        // The service takes up the change before the event is built, so the JSON it reports is the
        // configuration in effect.
        await service.HandleConfigurationChangedAsync().ConfigureAwait(false);
        ConfigurationChanged?.Invoke(this, new RemServerConfigurationChangedEventArgs
        {
            ServiceName = serviceName,
            Timestamp = DateTime.Now,
            Json = await service.GetConfigurationAsync().ConfigureAwait(false)
        });
        return true;
    }

    /// <summary> A changed flag is saved and reported with the service's status through StatusChanged. </summary>
    public async Task<bool> SetAutostartEnabledAsync(string serviceName, bool enabled)
    {
        var service = GetService(serviceName);
        if (service == null || !await projectManager.ModifyConfigurationAsync(config => service.SetStartEnabledAsync(config, enabled)).ConfigureAwait(false))
        {
            return false;
        }

        StatusChanged?.Invoke(this, new RemStatusChangedEventArgs
        {
            ServiceName = serviceName,
            Timestamp = DateTime.Now,
            AutostartEnabled = enabled,
            CurrentStatus = await service.GetStatusAsync().ConfigureAwait(false)
        });
        return true;
    }

    public async Task<RemServiceStatus[]> GetAvailableServicesStatus()
    {
        // Task.WhenAll queries all servers at once, and the results keep the order of the servers
        // array.
        return await Task.WhenAll(servers.Select(async s => new RemServiceStatus
        {
            ServiceName = s.Process.Name,
            AutostartEnabled = await s.Service.GetStartEnabledAsync().ConfigureAwait(false),
            AutostartForced = s.Service.IsStartForced,
            Status = await s.Service.GetStatusAsync().ConfigureAwait(false)
        })).ConfigureAwait(false);
    }
}
