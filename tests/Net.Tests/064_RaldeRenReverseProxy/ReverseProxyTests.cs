/*
 * Runs a backend server that echoes each request path and a proxy server in front of it, both
 * in-process on loopback ports the OS picks. The proxy gets the web UI setup, a one-project list
 * whose destination is the backend's bound address, WebProjectConfigProvider as the YARP route
 * source, and static files from a temporary web root. The backend must be started before the proxy
 * is configured, because the project's destination is read from its running server. The test then
 * checks that a project path is forwarded without its prefix, that /webui serves the web root
 * uncached, and that other paths get 404.
 */
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using RaldeRen.ReverseProxy;
using RaldeRen.ReverseProxy.Configuration;
using RaldeRen.ReverseProxy.StaticFiles;
using Xunit;
using Yarp.ReverseProxy.Configuration;

namespace Net.Tests.ReverseProxy
{
    public class ReverseProxyTests
    {
        /// <summary>The host's list of running web projects (the web UI host hands it in).</summary>
        private class WebProjects : IWebProjectInfoCollection
        {
            /// <summary>
            /// Fixed set of project infos handed out unchanged by both lookups.
            /// </summary>
            private readonly IWebProjectInfo[] infos;
            public WebProjects(params IWebProjectInfo[] infos) => this.infos = infos;
            public Task<IReadOnlyCollection<IWebProjectInfo>> GetInfosAsync() => Task.FromResult<IReadOnlyCollection<IWebProjectInfo>>(infos);
            /// <summary>
            /// Returns null when no project has the given name.
            /// </summary>
            public Task<IWebProjectInfo> GetInfoAsync(string name) => Task.FromResult(infos.FirstOrDefault(i => i.Name == name));
        }

        private class WebProject : IWebProjectInfo
        {
            public string Directory { get; init; }
            public bool IsRunning { get; init; }
            public string Key { get; init; }
            public string Name { get; init; }
            public string Path { get; init; }
            public string Destination { get; init; }
            public string Version { get; init; }
            public string ProjectType { get; init; }
            public string UserInterfaceType { get; init; }
            public string LinkPath { get; init; }
            public bool? IsCacheEnabled { get; init; }
        }

        /// <summary>
        /// With port 0 in Urls the real port is known only after StartAsync, so this is only valid
        /// on a started application.
        /// </summary>
        private static string Address(WebApplication app) =>
            app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();

        [Fact]
        public async Task ProjectPathIsProxiedToItsServerAndWebUiFilesAreServed()
        {
            // A fresh temporary directory serves as the proxy's web root, holding index.html and
            // app.js.
            var webRoot = Directory.CreateTempSubdirectory("webui").FullName;
            File.WriteAllText(Path.Combine(webRoot, "index.html"), "<html>web ui</html>");
            File.WriteAllText(Path.Combine(webRoot, "app.js"), "var app;");

            // The second local server: a web project's own server.
            var backendBuilder = WebApplication.CreateBuilder();
            // Removing the logging providers keeps both servers from writing log output during the
            // test.
            backendBuilder.Logging.ClearProviders();
            await using var backend = backendBuilder.Build();
            // Echoing the path lets the assertion see exactly which path the proxy forwarded.
            backend.Run(ctx => ctx.Response.WriteAsync("project got " + ctx.Request.Path));
            backend.Urls.Add("http://127.0.0.1:0");
            // Started here because the project's Destination below reads this server's bound
            // address.
            await backend.StartAsync();

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { WebRootPath = webRoot });
            builder.Logging.ClearProviders();
            // Web UI files sit under /webui with caching off, which the no-store header assertion
            // below expects.
            builder.Configuration.AddInMemoryCollection(new Dictionary<string, string>
            {
                ["WebUiStaticFileOptions:MatchUrl"] = "/webui",
                ["WebUiStaticFileOptions:CacheEnabled"] = "false",
            });
            builder.ConfigureWebUi();
            builder.Services.AddSingleton<IWebProjectInfoCollection>(new WebProjects(
                new WebProject { Key = "p1", Name = "Plant", Path = "/projects/plant", Destination = Address(backend), IsRunning = true }));
            // YARP's routes and clusters come from the registered project list instead of
            // configuration.
            builder.Services.AddSingleton<IProxyConfigProvider, WebProjectConfigProvider>();
            builder.Services.AddReverseProxy();
            await using var proxy = builder.Build();
            proxy.UseWebUiStaticFiles();
            proxy.MapReverseProxy();
            proxy.Urls.Add("http://127.0.0.1:0");
            await proxy.StartAsync();

            using var client = new HttpClient { BaseAddress = new Uri(Address(proxy)) };
            // The request for /projects/plant/screens/main.html reaches the backend as
            // /screens/main.html, so the project's path prefix is stripped.
            Assert.Equal("project got /screens/main.html", await client.GetStringAsync("/projects/plant/screens/main.html"));

            var index = await client.GetAsync("/webui/");
            Assert.Equal("<html>web ui</html>", await index.Content.ReadAsStringAsync());
            // With CacheEnabled set to false, the index response carries Cache-Control: no-store.
            Assert.True(index.Headers.CacheControl.NoStore);
            Assert.Equal("var app;", await client.GetStringAsync("/webui/app.js"));
            // A path that is under neither a project nor /webui is answered with 404.
            Assert.Equal(System.Net.HttpStatusCode.NotFound, (await client.GetAsync("/other/app.js")).StatusCode);
        }
    }
}
