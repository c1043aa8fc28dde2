namespace RaldeRen.ServerManager.Controlling;

using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProcessManagement;

/// <summary>
/// Enables monitoring and management of local or remote services
/// </summary>
public sealed class ServicesManager
{
    private readonly ServicesManagement.IServicesManager servicesManagerProxy;

    /// <summary>
    /// Handlers are attached for the lifetime of the proxy and never detached, so the proxy keeps
    /// this wrapper reachable.
    /// </summary>
    internal ServicesManager(ServicesManagement.IServicesManager servicesManagerProxy)
    {
        this.servicesManagerProxy = servicesManagerProxy;

        this.servicesManagerProxy.StatusChanged += this.OnStatusChanged;
        this.servicesManagerProxy.ConfigurationChanged += this.OnConfigurationChanged;
    }

    /// <summary>
    /// Re-raises the proxy's event with this wrapper as sender and the library's own argument type,
    /// so callers never see the remote types.
    /// </summary>
    private void OnConfigurationChanged(object sender, ServicesManagement.RemServerConfigurationChangedEventArgs e)
    {
        ConfigurationChanged?.Invoke(this,
            new ServerConfigurationChangedEventArgs
            {
                ServiceName = e.ServiceName,
                Timestamp = e.Timestamp,
                Json = e.Json
            });
    }

    /// <summary>
    /// Same translation as for configuration changes; fields are copied one by one into the public
    /// argument type.
    /// </summary>
    private void OnStatusChanged(object sender, ServicesManagement.RemStatusChangedEventArgs e)
    {
        StatusChanged?.Invoke(this,
            new StatusChangedEventArgs
            {
                AutostartEnabled = e.AutostartEnabled,
                ServiceName = e.ServiceName,
                CurrentStatus = e.CurrentStatus,
                Timestamp = e.Timestamp
            });
    }

    /// <summary>
    /// Gets the current configuration of a service or process.
    /// </summary>
    /// <param name="serviceName">The name of the service.</param>
    /// <returns>Configuration information of a service as JSON string.</returns>
    public Task<string> GetConfigurationAsync(string serviceName)
    {
        // Task.Run moves the proxy call and its synchronous start off the caller's thread; the
        // inner task is unwrapped, so callers await the remote result itself.
        return Task.Run(() => this.servicesManagerProxy.GetConfigurationAsync(serviceName));
    }

    /// <summary>
    /// Sets the current configuration of a service or process.
    /// </summary>
    /// <param name="serviceName">The name of the service.</param>
    /// <param name="propertyPath">
    /// Slash-separated sequence of property names, e.g. "Parent/Child/Prop".
    /// <para>Supports indexed and key properties:</para>
    /// <code>
    /// "Arr[index]/Prop"
    /// "Dict[key]/Prop"
    /// "Dict[special/key]/Prop"
    /// </code>
    /// </param>
    /// <param name="value">Property value as a .NET native type (non JSON!), so that e.g. TimeSpans can be set.
    /// <para>Will be converted / parsed to the required target value type.</para></param>
    /// <returns><see langword="true"/> if configuration was changed, else <see langword="false"/>.</returns>
    public Task<bool> SetConfigurationAsync(string serviceName, string propertyPath, object value)
    {
        return Task.Run(() => this.servicesManagerProxy.SetConfigurationAsync(serviceName, propertyPath, value));
    }

    /// <summary>
    /// Notifies clients about a configuration change of a service or process.
    /// </summary>
    public event EventHandler<ServerConfigurationChangedEventArgs> ConfigurationChanged;

    /// <summary>
    /// Set "Autostart" flag of a service or process.
    /// </summary>
    /// <param name="serviceName">The name of the service.</param>
    /// <param name="enabled">The new "Autostart enabled" value.</param>
    /// <returns><see langword="true"/> if service Autostart was changed, else <see langword="false"/>.
    /// <para>If the value is not allowed to be changed, 
    /// result is <see langword="false"/> as well.</para></returns>
    public Task<bool> SetAutostartEnabledAsync(string serviceName, bool enabled)
    {
        return Task.Run(() => this.servicesManagerProxy.SetAutostartEnabledAsync(serviceName, enabled));
    }

    /// <summary>
    /// Gets the status of all service executables.
    /// </summary>
    /// <returns>Collection of service status information.</returns>
    public async Task<System.Collections.Generic.IEnumerable<ServiceStatus>> GetAvailableServicesStatus()
    {
        // The mapping is lazy: each enumeration of the returned sequence builds new ServiceStatus
        // objects, so identity is not stable across enumerations.
        return (await
            Task.Run(() => this.servicesManagerProxy.GetAvailableServicesStatus())
                .ConfigureAwait(false)).Select(r => new ServiceStatus
        {
            AutostartEnabled = r.AutostartEnabled,
            AutostartForced = r.AutostartForced,
            ServiceName = r.ServiceName,
            Status = r.Status,
        });
    }

    /// <summary>
    /// Notifies clients about a status change of a service or process.
    /// </summary>
    public event EventHandler<StatusChangedEventArgs> StatusChanged;
}
