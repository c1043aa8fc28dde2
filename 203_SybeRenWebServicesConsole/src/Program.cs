using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using RaldeRen.Communication;
using RaldeRen.Communication.Authorization;
using RaldeRen.ReverseProxy.Configuration;
using RaldeRen.ReverseProxy.StaticFiles;
using Yarp.ReverseProxy.Configuration;

namespace SybeRen.Web.Services.Console;

internal static class Program
{
    private static async Task Main(string[] args)
    {
        // The settings (appsettings.json: urls, WebUiStaticFileOptions, WebServiceSettings, WebSocketProxies) and the
        // web UI files (wwwroot) lie beside the program.
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });

        // The Server Manager's local channel, joined as the web gateway and the web server join it.
        var channelClient = new LocalChannelClient(Guid.NewGuid(), CommunicationSettings.Default, "Web Services");
        await channelClient.ConnectAsync(CancellationToken.None).ConfigureAwait(false);
        await channelClient.SetClientInfoUriAsync(ApplicationIdentifiers.WebServices, CancellationToken.None).ConfigureAwait(false);
        var webProjects = new WebProjectInfoCollection();
        await webProjects.InitializeAsync(channelClient).ConfigureAwait(false);

        builder.ConfigureWebUi();
        builder.Services.AddSingleton<IWebProjectInfoCollection>(webProjects);
        builder.Services.AddSingleton<WebProjectConfigProvider>();
        builder.Services.AddSingleton<IProxyConfigProvider>(services => services.GetRequiredService<WebProjectConfigProvider>());
        builder.Services.AddReverseProxy();
        var app = builder.Build();
        app.UseHttpsRedirectionIfEnabled();
        app.UseWebUiStaticFiles();
        app.MapReverseProxy();

        // The routes follow the server projects; the event comes on the channel's thread, which the rebuild's calls
        // need free.
        var configProvider = app.Services.GetRequiredService<WebProjectConfigProvider>();
        webProjects.ServerProjectChanged += (_, _) => Task.Run(configProvider.Update);
        // The Server Manager stops the program by leaving the channel.
        channelClient.Disconnected += (_, _) => app.Lifetime.StopApplication();

        await app.RunAsync().ConfigureAwait(false);
        channelClient.Disconnect();
    }
}
