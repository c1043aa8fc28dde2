/*
 * Serves the files of a command-line directory over plain HTTP on a chosen port, after checking
 * that the directory exists and the port is positive. That directory becomes the content root.
 * Default-file mapping runs ahead of static file serving, and an optional flag makes every static
 * response forbid caching.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Logging;
using RaldeRen.Runtime.Shared;
using RaldeRen.WebHosting;

namespace WebServer
{
    class Program
    {
        static async Task Main(string[] args)
        {
            var parameters = new WebServerProcessParameters(args);

            Guard.ThrowIfArgumentNull(nameof(parameters.Directory), parameters.Directory);
            // The lambda yields true when the directory is missing, which is the invalid case.
            Guard.ThrowIfArgumentInvalid(nameof(parameters.Directory), () => !Directory.Exists(parameters.Directory), "Does not exist");

            Guard.ThrowIfArgumentInvalid(nameof(parameters.Port), () => parameters.Port <= 0, "Must be above 0");

            var webAppBuilder = WebApplication.CreateBuilder(new WebApplicationOptions()
            {
                ContentRootPath = parameters.Directory,
                WebRootPath = string.Empty,
            });
            
            webAppBuilder.Logging.ClearProviders();
            webAppBuilder.Services.AddWebHostControl(parameters);

            var webApp = webAppBuilder.Build();
            // This must come before UseStaticFiles, because it only rewrites a directory request
            // to its default file, which the static file middleware then serves.
            webApp.UseDefaultFiles();
            
            if (parameters.DisableCache == true)
            {
                webApp.UseStaticFiles(new StaticFileOptions()
                {
                    OnPrepareResponse = ctx =>
                    {
                        ctx.Context.Response.GetTypedHeaders().CacheControl = new Microsoft.Net.Http.Headers.CacheControlHeaderValue
                        {
                            NoCache = true,
                            NoStore = true,
                            MustRevalidate = true,
                            MaxAge = TimeSpan.Zero,
                        };
                        // A date in the far past marks the response as already expired.
                        ctx.Context.Response.GetTypedHeaders().Expires = DateTimeOffset.MinValue;
                    }
                });
            }
            else
            {
                webApp.UseStaticFiles();
            }

            await webApp.RunAsync($"http://{IPAddress.Any}:{parameters.Port}").ConfigureAwait(false);
        }
    }
}
