/*
 * Supervises the OPC UA console process as one of the server processes the manager starts. Whether
 * it should run comes from the shared IsOpcUaServerEnabled configuration flag and from the
 * StartOpcUaServer setting. Process lookup, start-attempt counting and exit handling come from the
 * ServerProcessManager base, and this class supplies the process name, the directory and the
 * enable flags.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;
using RaldeRen.Server.Management;
using RaldeRen.ServerManager.OemDeviceInfo.Shared;
using RaldeRen.Services.ServerManagement;
using RaldeRen.Services.ServerManagement.PowerFail;

namespace RaldeRen.ServerManager;


internal class OpcUaServerProcessManager : ServerProcessManager, IServiceServerProcess
{
    [Obsolete("Use constructor with parameters", true)]
    public OpcUaServerProcessManager() : this(default, default) { }

    internal OpcUaServerProcessManager(ApplicationProcessSnapshot processSnapshot, ServerProjectManager serverProjectManager) :
        base("SybeRen.OpcUa.Console", processSnapshot, serverProjectManager){}

    protected override Process GetRunningProcess(ApplicationProcessSnapshot processSnapshot)
    {
        return processSnapshot.GetRunningProcess<OpcUaServerProcessManager>(this);
    }

    #nullable enable

    public Task<string?> GetConfigurationAsync()
    {
        return Task.FromResult<string?>(null);
    }

    #nullable disable

    /// <summary>
    /// Returns false for every parameter path, so this process exposes no settable configuration
    /// values.
    /// </summary>
    public Task<bool> SetConfigurationAsync(ServerManagerConfiguration config, string parameterPath, object value)
    {
        return Task.FromResult(false);
    }

    /// <summary>
    /// Returns true only when the flag actually changes, e.g. true to false. Start attempts are
    /// refilled either way, so a re-enabled process gets its full retry budget.
    /// </summary>
    public Task<bool> SetStartEnabledAsync(ServerManagerConfiguration config, bool enabled)
    {
        var oldValue = config.IsOpcUaServerEnabled;
        config.IsOpcUaServerEnabled = enabled;
        ResetStartAttempts();
        return Task.FromResult(oldValue != enabled);
    }

    public override bool GetStartEnabled(ServerManagerConfiguration config)
    {
        return config.IsOpcUaServerEnabled;
    }

#pragma warning disable IDE0041 // Use 'is null' check
    /// <summary>
    /// True forces a start regardless of configuration and false marks the process as disabled.
    /// With no value set, StartServiceAsync falls back to the configuration flag.
    /// </summary>
    public override bool IsStartForced => Settings.StartOpcUaServer == true;
    public override bool IsDisabled => Settings.StartOpcUaServer == false;
#pragma warning restore IDE0041 // Use 'is null' check

    protected override string GetApplicationDirectory(ServerManagerSettings settings) => settings?.OpcUaServerDirectory;

    Task<ProcessStatus> IServiceServerProcess.GetStatusAsync() => base.GetStatusAsync();
}
