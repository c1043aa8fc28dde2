using System.Diagnostics;
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;
using RaldeRen.Services.ServerManagement;
using RaldeRen.ServicesManagement;

namespace RaldeRen.ServerManager;

#nullable enable

/// <summary>
/// The Server Manager application: it holds the settings and the server project manager (111),
/// starts the registered autostart projects and the service servers (web gateway, OPC UA server,
/// web services) and stops them again. Run by ServiceServerManager as a service or in the console.
/// </summary>
public class ServerManagerApplication
{
    /// <summary> Process name of the Server Manager itself (used to end a running one). </summary>
    public const string ApplicationName = "SybeRen.Server.Manager";

    private readonly List<(IProcessManager Process, IServiceServerProcess Service, Func<CancellationToken, Task> StartAsync)> serviceServers = new();
    private ApplicationProcessSnapshot? processSnapshot;
    private PowerFailManagerPlugInHandler? powerFailPlugInHandler;
    private PowerFailTriggerServer? powerFailTriggerServer;
    private int autostartCycle;
    private bool autostartDone;

    internal ServerManagerApplication(RuntimeManagerProcessParameters parameters)
    {
        Parameters = parameters;
        Settings = new ServerManagerSettings().Setup(parameters);
        Settings.ProcessManagerFactory.Add<IMdbRuntimeServerProcessManager, MdbRuntimeServerProcessManager>();
        Settings.ProcessManagerFactory.Add<ISingleProcessManager, SingleProcessManager>();
        ServerProjectManager = new ServerProjectManager(Settings, null);
    }

    public static ServerManagerApplication Create(RuntimeManagerProcessParameters parameters)
    {
        return parameters.StartService ? new ServerManagerServiceApplication(parameters) : new ServerManagerApplication(parameters);
    }

    public RuntimeManagerProcessParameters Parameters { get; }

    public ServerManagerSettings Settings { get; }

    public ServerProjectManager ServerProjectManager { get; }

    /// <summary> Supervision cycles to wait before the autostart projects are started. </summary>
    public int AutostartDelayCycles { get; set; }

    /// <summary> Interval of the supervision cycle. </summary>
    public TimeSpan CycleTime { get; set; } = TimeSpan.FromSeconds(1);

    public ApplicationProcessSnapshot GetCurrentProcessSnapshot()
    {
        return processSnapshot ??= new ApplicationProcessSnapshot();
    }

    internal void CreatePowerFailPlugInHandler()
    {
        powerFailPlugInHandler?.Dispose();
        powerFailPlugInHandler = new PowerFailManagerPlugInHandler(Settings.PowerFailPlugInAssembly!, ChangePowerFailStatusAsync);
    }

    internal void CreatePowerFailTriggerServer()
    {
        powerFailTriggerServer = new PowerFailTriggerServer(ChangePowerFailStatusAsync);
    }

    public Task ChangePowerFailStatusAsync(PowerFailStatus status)
    {
        return ServerProjectManager.EnterSafeStateAsync(status);
    }

    /// <summary>
    /// Creates and initializes the server project manager (local channel and the TCP endpoint
    /// for clients) and the service server managers.
    /// </summary>
    public void Start()
    {
        ServerProjectManager.Create();
        if (powerFailTriggerServer?.NetCommandClientServer is { } trigger)
        {
            ServerProjectManager.AddChannelServer(trigger);
        }

        ServerProjectManager.Initialize();
        var snapshot = GetCurrentProcessSnapshot();
        var webGateway = new WebGatewayProcessManager(snapshot, ServerProjectManager);
        serviceServers.Add((webGateway, webGateway, webGateway.StartServiceAsync));
        var opcUaServer = new OpcUaServerProcessManager(snapshot, ServerProjectManager);
        serviceServers.Add((opcUaServer, opcUaServer, opcUaServer.StartServiceAsync));
        var webServices = new WebServicesProcessManager(snapshot, ServerProjectManager);
        serviceServers.Add((webServices, webServices, webServices.StartServiceAsync));
        ServerProjectManager.AddNewServerStub<IServicesManager>(new ServicesManagerServer(ServerProjectManager, serviceServers.Select(s => (s.Process, s.Service))));
    }

    /// <summary>
    /// One supervision cycle: autostart (once, after the delay cycles), the service servers the
    /// configuration or the command line asks for, and the applications per user session.
    /// </summary>
    public async Task RunCycleAsync(CancellationToken cancellation)
    {
        if (!autostartDone && autostartCycle++ >= AutostartDelayCycles)
        {
            autostartDone = true;
            await OnRunAutoStart().ConfigureAwait(false);
        }

        // A server not started yet is started when forced or enabled in the configuration; once
        // started, its process manager restarts it within its start budget.
        foreach (var server in serviceServers)
        {
            if (!server.Service.IsDisabled && await server.Service.GetStatusAsync().ConfigureAwait(false) == ProcessStatus.Unknown)
            {
                await server.StartAsync(cancellation).ConfigureAwait(false);
            }
        }

        await OnEnsureRunningApplications().ConfigureAwait(false);
    }

    protected virtual async Task OnRunAutoStart()
    {
        if (Settings.Autostart != false)
        {
            await ServerProjectManager.RunAutostartProjects().ConfigureAwait(false);
        }
    }

    protected virtual Task OnEnsureRunningApplications() => Task.CompletedTask;

    protected virtual IEnumerable<IProcessManager> OnGetRunningApplications() => Enumerable.Empty<IProcessManager>();

    public IEnumerable<IProcessManager> GetRunningApplications() => serviceServers.Select(s => s.Process).Concat(OnGetRunningApplications());

    protected virtual void OnStop() { }

    /// <summary> Stops the session applications and the service servers; Exit ends the projects. </summary>
    public void Stop()
    {
        OnStop();
        Task.WaitAll(serviceServers.Select(s => s.Process.ShutdownAsync(TimeSpan.FromSeconds(5))).ToArray());
    }

    public void Exit()
    {
        powerFailPlugInHandler?.Dispose();
        powerFailPlugInHandler = null;
        ServerProjectManager.Exit();
    }
}
