/*
 * Keeps the server manager's tray UI process running in the user's desktop session. No start
 * happens while no desktop is running. An already running instance from the snapshot is adopted
 * instead of launching a second one, and a restart on exit happens only while a desktop is
 * running.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager;

internal class ServerManagerUIProcessManager : ApplicationProcessManager
{
    public ServerManagerUIProcessManager() : base()
    {
        Name = "SybeRen.Server.Manager.UI";
        ShowConsole = true;
    }

    public ServerManagerUIProcessManager(ApplicationProcessSnapshot processesSnapshot, UserSessionInfo session, ServerManagerSettings settings) : base("SybeRen.Server.Manager.UI", processesSnapshot, session)
    {
        AssemblyDirectory = settings.ServerManagerUIDirectory ?? settings.CurrentDirectory;
        ShowConsole = true;
    }

    /// <summary>
    /// async void lets callers fire the shutdown without awaiting it. It passes a 10-second
    /// timeout, and the caller regains control at the first await.
    /// </summary>
    public async void Shutdown()
    {
        await ShutdownAsync(TimeSpan.FromSeconds(10));
    }

    protected override Task<Process?> OnStartNewProcessAsync(ProcessStartInfo startInfo)
    {
        if (!UserSessionInfo.IsDesktopRunning)
        {
            return Task.FromResult<Process?>(null);
        }

        // The existing process is looked up first; a new tray process with the /tray argument is
        // launched only when none is found.
        var runningProcess = ProcessesSnapshot.GetRunningProcess<ServerManagerUIProcessManager>(this);

        startInfo.Arguments = "/tray";
        if(runningProcess == null)
        {
            // Start TrayIcon application
            return base.OnStartNewProcessAsync(startInfo);
        }
        return Task.FromResult<Process?>(runningProcess);
    }
    /// <summary>
    /// When no desktop is running, an exited UI process is not restarted.
    /// </summary>
    protected override bool GetRestartOnExited() => UserSessionInfo.IsDesktopRunning;
}
