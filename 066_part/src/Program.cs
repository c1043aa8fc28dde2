using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using RaldeRen.WebGateway.AspNetCore;

internal class Program
{
    private static async Task Main(string[] args)
    {
        // Create a new web application builder with the specified arguments
        var builder = WebApplication.CreateBuilder(args);

        // Ctrl+C or SIGTERM triggers a graceful shutdown, ending RunAsync.
        builder.Host.UseConsoleLifetime();

        // Add console logging to the application's logging configuration
        builder.Logging.AddConsole();
        // Only Error and above reach the console, so startup and request information is not shown.
        builder.Logging.SetMinimumLevel(LogLevel.Error);

        // Add web gateway server services to the application's services collection
        builder.Services.AddWebGatewayServer(builder.Configuration, options =>
        {
        });

        // Build the application
        var app = builder.Build();

        // Use web gateway with the application
        app.UseWebGateway();

        // Run the application on the configured address and port
        var options = app.Services.GetRequiredService<Microsoft.Extensions.Options.IOptions<WebGatewayOptions>>().Value;
        await app.RunAsync($"http://{options.LocalIp ?? System.Net.IPAddress.Any.ToString()}:{options.Port}");
    }
}
