/*
 * Serves as the base for the managed server console processes, adding start enabling and a bounded
 * retry budget to the generic process manager. StartServiceAsync starts a process only when
 * settings force it or the project configuration enables it, and only while start attempts remain.
 * Each non-zero exit spends one attempt, and the budget refills when two exits are more than a
 * minute apart. A restart requested by the base after the budget is spent becomes Failed. Before
 * launching, an already running process from the snapshot is adopted.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.Messaging;
using RaldeRen.ProcessManagement;
using RaldeRen.Runtime;
using RaldeRen.Server.Management;
using RaldeRen.ServerManager.OemDeviceInfo.Shared;
using RaldeRen.Services.ServerManagement;
using RaldeRen.Services.ServerManagement.PowerFail;
using RaldeRen.RuntimeManagement;
using RaldeRen.WebGateway;

namespace RaldeRen.ServerManager;

/// <summary>
/// Variant for processes that take no parameters; it passes default parameters to the generic base.
/// </summary>
internal abstract class ServerProcessManager : ServerProcessManager<EmptyProcessParameters>
{
    internal ServerProcessManager(string name, ApplicationProcessSnapshot processSnapshot, ServerProjectManager serverProjectManager)
        : base(name, default, processSnapshot, serverProjectManager){ }
}

internal abstract class ServerProcessManager<TPp> : ProcessManager<TPp> where TPp : ProcessParameters, new()
{
    /// <summary>
    /// Starts at Settings.MaxProcessStartAttempts and is decremented only on non-zero exit codes.
    /// </summary>
    private int remainingStartAttempts;
    /// <summary>
    /// UTC time of the previous exit. It is default until the first exit, which skips the refill
    /// check for that exit.
    /// </summary>
    private DateTime lastProcessExit;
    /// <summary>
    /// When null, OnStartNewProcessAsync returns null and nothing is launched.
    /// </summary>
    private readonly ApplicationProcessSnapshot? processSnapshot;

    protected abstract string? GetApplicationDirectory(ServerManagerSettings settings);
    protected abstract Process? GetRunningProcess(ApplicationProcessSnapshot processSnapshot);

    public abstract bool GetStartEnabled(ServerManagerConfiguration configuration);
    public abstract bool IsStartForced {get;}
    public abstract bool IsDisabled { get;}

    protected ServerManagerSettings Settings { get;}
    protected ServerProjectManager ProjectManager { get;}

    internal ServerProcessManager(string name, TPp? parameters, ApplicationProcessSnapshot? processSnapshot, ServerProjectManager serverProjectManager)
    {
        this.processSnapshot = processSnapshot;
        ProjectManager = serverProjectManager;
        Settings = serverProjectManager.Settings;

        Name = name;
        Parameters = parameters;
        // Falls back to the settings' current directory when the subclass reports no directory.
        AssemblyDirectory = GetApplicationDirectory(serverProjectManager.Settings) ?? serverProjectManager.Settings.CurrentDirectory;
        ShowConsole = false;
        // Settings must already be assigned here, because the budget is read from them.
        ResetStartAttempts();
    }

    protected void ResetStartAttempts()
    {
        remainingStartAttempts = Settings.MaxProcessStartAttempts;
    }

    public async Task StartServiceAsync(CancellationToken cancellation)
    {
        // IsStartForced short-circuits the configuration read. With the budget exhausted, the
        // start is skipped silently until ResetStartAttempts runs.
        if (IsStartForced || await ProjectManager.GetConfigurationValueAsync(GetStartEnabled).ConfigureAwait(false))
        {
            if (remainingStartAttempts > 0)
            {
                await StartAsync(cancellation);
            }
        }
    }
    protected override async Task<ProcessStatus> OnProcessHasExitedAsync(Process? proc, bool current = true)
    {
        var now = DateTime.UtcNow;

        // exitCode stays 0 when proc is null or ExitCode throws InvalidOperationException. Such
        // exits count as clean and spend no attempt.
        int exitCode = 0;
        try
        {
            if (proc != null)
            {
                exitCode = proc.ExitCode;
            }
        }
        catch(InvalidOperationException e)
        {
            OnTrackMethod(() => $"OnProcessHasExitedAsync: {e}");
        }


        if (exitCode != 0)
        {
            // Example with MaxProcessStartAttempts 3: crashes at 0:00, 0:20 and 0:40 leave 0
            // attempts. A crash at 2:00 comes more than a minute after the previous one, so the
            // budget refills to 3 and then drops to 2.
            if (lastProcessExit != default && now - lastProcessExit > TimeSpan.FromMinutes(1))
            {
                ResetStartAttempts();
            }
            remainingStartAttempts--;
        }
        // Updated on every exit, clean ones included, so a clean exit also restarts the one-minute
        // window.
        lastProcessExit = now;

        var newStatus = await base.OnProcessHasExitedAsync(proc, current).ConfigureAwait(false);

        // process has exited with error code
        if (newStatus == ProcessStatus.Restarting && remainingStartAttempts <= 0 && exitCode != 0)
        {
            // The requested restart becomes Failed, carrying the exit code. Because exitCode must
            // be non-zero, a clean exit never fails here.
            newStatus = await SetStatusAsync(ProcessStatus.Failed, FastDateTime.Now, exitCode).ConfigureAwait(false);
        }

        return newStatus;
    }

    protected override async Task<Process?> OnStartNewProcessAsync(ProcessStartInfo startInfo)
    {
        if (processSnapshot == null)
            return null;

        var runningProcess = GetRunningProcess(processSnapshot);
        if (runningProcess != null)
        {
            ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Information, RuntimeManagementTraceGroups.Processes, 
                $"Application '{Name}' is running on session {runningProcess.SessionId}.");
            // The found process is returned as the started one, so no second instance is launched.
            return runningProcess;
        }
        else
        {
            return await base.OnStartNewProcessAsync(startInfo).ConfigureAwait(false);
        }
    }

    public Task<bool> GetStartEnabledAsync()
    {
        return ProjectManager.GetConfigurationValueAsync(GetStartEnabled);
    }

    protected override Task OnStatusSetAsync(ProcessStatus newStatus, DateTime timestamp, int code)
    {
        ServerProjectManager.TraceSource.WriteProcessStatus(newStatus, Name, 0, code, DebugTraceLevel.Error, StandardOutput);
        return base.OnStatusSetAsync(newStatus, timestamp, code);
    }

    protected override void OnTrackMethod(Func<string?> getMessage)
    {
        ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.Processes, getMessage());
        base.OnTrackMethod(getMessage);
    }

    /// <summary>
    /// Does nothing by default; a subclass overrides it when a configuration change requires a
    /// process restart.
    /// </summary>
    public virtual Task HandleConfigurationChangedAsync()
    {
        return Task.CompletedTask;
    }
}
