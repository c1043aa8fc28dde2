/*
 * Supervises the web gateway console process, the one server process here that receives typed
 * command-line parameters. The server manager's TCP port is captured from the configuration at
 * construction. Before each launch the communication timeout is re-read, and both values are
 * rendered into the start arguments. Enabling follows IsWebGatewayEnabled and the StartWebGateway
 * setting, while start-attempt bookkeeping comes from ServerProcessManager.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;
using RaldeRen.Server.Management;
using RaldeRen.ServerManager.OemDeviceInfo.Shared;
using RaldeRen.Services.ServerManagement;
using RaldeRen.Services.ServerManagement.PowerFail;
using RaldeRen.WebGateway;

namespace RaldeRen.ServerManager;

internal class WebGatewayProcessManager : ServerProcessManager<WebGatewayProcessParameters>, IServiceServerProcess
{
    [Obsolete("Use constructor with parameters", true)]
    public WebGatewayProcessManager() : 
        this(default, default) {}

    /// <summary>
    /// The port is read only when the manager is built, whereas the timeout is refreshed on every
    /// launch.
    /// </summary>
    public WebGatewayProcessManager(ApplicationProcessSnapshot processSnapshot, ServerProjectManager serverProjectManager) :
        base(
            "SybeRen.WebGateway.Console", 
            new WebGatewayProcessParameters
            {
                ServerManagerPort = 
                    serverProjectManager.GetConfigurationValue(x => x.TcpEndpointConfig.Port)
            }, 
            processSnapshot,
            serverProjectManager) { }

    protected override Process? GetRunningProcess(ApplicationProcessSnapshot processSnapshot)
    {
        return processSnapshot.GetRunningProcess<WebGatewayProcessManager>(this);
    }

    protected override async Task<Process?> OnStartNewProcessAsync(ProcessStartInfo startInfo)
    {
        int networkTimeout = await ProjectManager.GetConfigurationValueAsync(cfg => cfg.WebGatewayCommunicationTimeout)
                                        .ConfigureAwait(false);
        // A zero or negative timeout falls back to 15 seconds: 0 gives 15 s, and 30 gives 30 s.
        Parameters!.CommunicationTimeoutTimeSpan = TimeSpan.FromSeconds(networkTimeout <= 0 ? 15 : networkTimeout);

        // Any previous arguments are replaced by the string rendered from the current parameters.
        startInfo.Arguments = Parameters!.ToString();

        return await base.OnStartNewProcessAsync(startInfo).ConfigureAwait(false);
    }

    #nullable enable

    public Task<string?> GetConfigurationAsync()
    {
        return Task.FromResult<string?>(null);
    }

    #nullable disable

    /// <summary>
    /// Returns false for every parameter path, so the gateway exposes no settable configuration
    /// values.
    /// </summary>
    public Task<bool> SetConfigurationAsync(ServerManagerConfiguration config, string parameterPath, object value)
    {
        return Task.FromResult(false);
    }

    /// <summary>
    /// Returns true only when the flag actually changes. The retry budget is refilled regardless,
    /// so re-enabling gives full attempts.
    /// </summary>
    public Task<bool> SetStartEnabledAsync(ServerManagerConfiguration config, bool enabled)
    {
        var oldValue = config.IsWebGatewayEnabled;
        config.IsWebGatewayEnabled = enabled;
        ResetStartAttempts();
        return Task.FromResult(oldValue != enabled);
    }

    public override bool GetStartEnabled(ServerManagerConfiguration configuration)
    {
        return configuration.IsWebGatewayEnabled;
    }

    [SuppressMessage("Style", "IDE0041:Use 'is null' check", Justification = "SDK generated code")]
    public override bool IsStartForced => Settings.StartWebGateway == true;
    [SuppressMessage("Style", "IDE0041:Use 'is null' check", Justification = "SDK generated code")]
    public override bool IsDisabled => Settings.StartWebGateway == false;

    protected override string GetApplicationDirectory(ServerManagerSettings settings) => settings?.WebGatewayServerDirectory;

    Task<ProcessStatus> IServiceServerProcess.GetStatusAsync() => base.GetStatusAsync();
}
