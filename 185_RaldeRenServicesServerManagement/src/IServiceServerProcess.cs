using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Services.ServerManagement;

#nullable enable

/// <summary>
/// A server process the Server Manager starts as a service of its own (web gateway, OPC UA server,
/// web services): its configuration, its enable flag and its status.
/// </summary>
public interface IServiceServerProcess
{
    bool IsStartForced { get; }

    bool IsDisabled { get; }

    Task<string?> GetConfigurationAsync();

    Task<bool> SetConfigurationAsync(ServerManagerConfiguration config, string parameterPath, object value);

    Task<bool> SetStartEnabledAsync(ServerManagerConfiguration config, bool enabled);

    Task<ProcessStatus> GetStatusAsync();

    Task<bool> GetStartEnabledAsync();

    Task HandleConfigurationChangedAsync();
}
