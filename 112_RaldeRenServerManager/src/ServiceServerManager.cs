using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace RaldeRen.ServerManager.Service;

#nullable enable

/// <summary>
/// Hosts a ServerManagerApplication: starts it, runs its supervision cycle until the host stops
/// (Ctrl+C / SIGTERM in the console, the service control otherwise), then stops it.
/// </summary>
public sealed class ServiceServerManager : BackgroundService
{
    private readonly ServerManagerApplication application;

    public ServiceServerManager(ServerManagerApplication application)
    {
        this.application = application;
        ConsoleService = new ConsoleService(this);
    }

    public ConsoleService ConsoleService { get; }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        application.Start();
        Console.WriteLine($"{ServerManagerApplication.ApplicationName} started. Press Ctrl+C to stop.");
        try
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                await application.RunCycleAsync(stoppingToken).ConfigureAwait(false);
                await Task.Delay(application.CycleTime, stoppingToken).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            application.Stop();
        }
    }
}

/// <summary>
/// Runs a hosted service in the console or as a service. Without the Windows service control
/// (this build), ServiceRun runs the same host as the console.
/// </summary>
public sealed class ConsoleService
{
    private readonly IHostedService service;

    public ConsoleService(IHostedService service)
    {
        this.service = service;
    }

    public void ConsoleRun() => Run();

    public void ServiceRun() => Run();

    private void Run()
    {
        var builder = Host.CreateApplicationBuilder();
        builder.Logging.ClearProviders();
        builder.Services.AddSingleton(service);
        builder.Services.Configure<HostOptions>(o => o.ShutdownTimeout = TimeSpan.FromSeconds(30));
        builder.Build().Run();
    }
}
