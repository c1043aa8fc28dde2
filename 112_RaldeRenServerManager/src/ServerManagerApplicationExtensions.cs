/*
 * Builds and runs the server manager application. Optional OEM device-info and user-authentication
 * extensions, the power-fail plug-in and the trigger server are enabled from settings, and the
 * process then runs in service or console mode. IsRunAllowed interprets the command-line mode
 * first: it handles help, service install or uninstall and termination of earlier instances before
 * a normal run. Run then holds a single-instance mutex while the service host runs and ends the
 * process when the host returns. The builder-style methods return the application so they can be
 * chained.
 */
using System;
using System.Diagnostics;
using System.Threading;
using RaldeRen.CFInteroperability;
using RaldeRen.Diagnostics;
using RaldeRen.Extensions;
using RaldeRen.Messaging;
using RaldeRen.Messaging.NamedPipeTransport.ClientServer;
using RaldeRen.ProcessManagement;
using RaldeRen.Runtime;
using RaldeRen.ServerManager.OemDeviceInfo.Shared;
using RaldeRen.ServerManager.OemUserAuthentication.Shared;
using RaldeRen.ServerManager.Service;
using RaldeRen.Services;
using RaldeRen.Services.ServerManagement;
using RaldeRen.Services.ServerManagement.PowerFail;
using RaldeRen.ServerManagement.PowerFail;
using RaldeRen.Server.Management;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager;
#nullable enable

public static class ServerManagerApplicationExtensions
{
    [Obsolete("Use LoadExtensionsFromSettings to update AppConfig settings")]
    public static ServerManagerApplication LoadPowerFailPlugIn(this ServerManagerApplication application)
    {
        application.CreatePowerFailPlugInHandler();
        return application;
    }

    public static ServerManagerApplication AddPowerFailTriggerServer(this ServerManagerApplication application)
    {
        application.CreatePowerFailTriggerServer();
        return application;
    }

    /// <summary>
    /// Each extension is loaded only when its setting is present, so with empty settings nothing is
    /// loaded. The authentication configuration is updated before the user-authentication extension
    /// is invoked.
    /// </summary>
    public static ServerManagerApplication LoadExtensionsFromSettings(this ServerManagerApplication application)
    {
        if (!string.IsNullOrEmpty(application.Settings.OemDeviceInfoAssembly))
        {
            OemExtensions.InvokeUpdateOemDeviceInfos(application);
        }

        if (!string.IsNullOrEmpty(application.Settings.OemUserAuthenticationAssembly))
        {
            OemExtensions.InvokeUpdateOemAuthenticationConfig(application.Settings);
            OemExtensions.InvokeUpdateOemUserAuthentication(application);
        }

        if (!string.IsNullOrEmpty(application.Settings.PowerFailPlugInAssembly))
        {
            application.CreatePowerFailPlugInHandler();
        }

        if (application.Settings.EnablePowerFailTriggerServer)
        {
            application.CreatePowerFailTriggerServer();
        }

        return application;
    }

    public static void ChangePowerFailStatus(this ServerManagerApplication application, PowerFailStatus status)
    {
        // Blocks the calling thread until the asynchronous status change completes, for callers
        // that cannot await.
        application.ChangePowerFailStatusAsync(status).GetAwaiter().GetResult();
    }

    public static ServerManagerApplication Configure(this ServerManagerApplication application, Action<ServerManagerSettings>? action)
    {
        // A null action leaves the settings unchanged, so callers can pass an optional
        // configuration delegate.
        if (action is not null)
        {
            action(application.Settings);
        }
        return application;
    }

    public static bool IsRunAllowed(this RuntimeManagerProcessParameters parameters)
    {
        // Help is shown and the run ends without any further steps. A normal run is allowed only
        // by the default branch below.
        if (parameters.IsHelpRequested)
        {
            parameters.ShowHelp();
            return false;
        }

        // An invalid parameter is reported, but the mode alone decides whether the run continues.
        if (parameters.HasInvalidParameter)
        {
            parameters.ShowParameterError();
        }

        // Restart and Terminate both stop a running manager instance first. Restart then has no
        // case of its own, so it falls to the default branch and returns true.
        if (parameters.Mode == RuntimeManagerProcessParameters.StartMode.Restart ||
            parameters.Mode == RuntimeManagerProcessParameters.StartMode.Terminate)
        {
            ProcessHelper.EnsureTerminated(ServerManagerApplication.ApplicationName);
        }

        switch (parameters.Mode)
        {
            case RuntimeManagerProcessParameters.StartMode.InstallService:
                Setup.Service( true);
                return false;

            case RuntimeManagerProcessParameters.StartMode.UninstallService:
                Setup.Service(false);
                return false;

            case RuntimeManagerProcessParameters.StartMode.Default:
            default:
                // A default or restart start also terminates processes with these two server names
                // before reporting that the run may proceed.
                ProcessHelper.EnsureTerminated("SybeRen.Server");
                ProcessHelper.EnsureTerminated("SybeRen.Server.Mdb");
                return true;

            case RuntimeManagerProcessParameters.StartMode.Terminate:
                // Terminate ends here, after the earlier termination of the running manager.
                return false;
        }
    }

    public static void Run(this ServerManagerApplication application)
    {
        // Only the instance that wins this named single-instance check starts the service host.
        // The mutex and the host are disposed before the process exits.
        if (ProcessHelper.TryRunOnce("SybeRen Server Manager", out var mutex))
        {
            using (mutex)
            using (var svc = new ServiceServerManager(application))
            {
                if (application.Settings.RunningAsService)
                {
                    // RunningAsService is true only for the exact service name, see the settings
                    // setup; every other start uses the console loop.
                    svc.ConsoleService.ServiceRun();
                }
                else
                {
                    svc.ConsoleService.ConsoleRun();
                }
            }
            application.Exit();
            // Environment.Exit ends the whole process with code 0 once the host has returned and
            // the application has exited.
            Environment.Exit(0);
        }
        else
        {
            // A second instance exits at once with code 0 without starting a host.
            application.Exit();
            Environment.Exit(0);
            return;
        }
    }

    /// <summary>
    /// Calls to this method are compiled only into DEBUG builds. With wait set, it polls every 250
    /// ms and blocks until a debugger attaches.
    /// </summary>
    [Conditional("DEBUG")]
    internal static void WaitForDebuggerAttached(bool wait)
    {
        Console.WriteLine("RaldeRen 7 Server Manager started!");
        if (!wait)
            return;

        Console.WriteLine("Waiting for debugger to attach ..");
        while (!Debugger.IsAttached)
        {
            Console.Write(".");
            Thread.Sleep(250);
        }
        Console.WriteLine("Debugger attached. Continue running!");
    }
}
