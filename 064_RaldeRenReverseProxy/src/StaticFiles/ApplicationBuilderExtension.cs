/*
 * Registers and inserts static-file middleware for a web UI, taking its options either from
 * configuration or from explicit arguments, and adds HTTPS redirection only when configuration
 * turns it on.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using RaldeRen.ServicesManagement;

namespace RaldeRen.ReverseProxy.StaticFiles;

public static class ApplicationBuilderExtension
{
    public static IHostApplicationBuilder ConfigureWebUi(this IHostApplicationBuilder host)
    {
        // Binds the section keyed by the options type's name, so the configuration section must be
        // named exactly that.
        host.Services.Configure<WebUiStaticFileOptions>(host.Configuration.GetSection(nameof(WebUiStaticFileOptions)));
        return host;
    }
    public static IApplicationBuilder UseWebUiStaticFiles(this IApplicationBuilder app)
    {
        return app.UseMiddleware<WebUiStaticFileMiddleware>();
    }

    public static IApplicationBuilder UseWebUiStaticFiles(this IApplicationBuilder app, string matchUri, bool disableCache = false)
    {
        // The options built here are passed to the middleware as a constructor argument rather
        // than read from configuration; disableCache true gives CacheEnabled false.
        return app.UseMiddleware<WebUiStaticFileMiddleware>(Options.Create(new WebUiStaticFileOptions
        {
            MatchUrl = matchUri,
            CacheEnabled = !disableCache
        }));
    }

    public static IApplicationBuilder UseHttpsRedirectionIfEnabled(this IApplicationBuilder app)
    {
        var configuration = app.ApplicationServices.GetRequiredService<IConfiguration>();
        var webServiceInfo = configuration.GetValue<bool>("WebServiceSettings:HttpsRedirect");
        var httpsPort = configuration.GetValue<int>("WebServiceSettings:HttpsPort");
        // A missing key reads as false or 0, so redirection stays off unless both a true flag and
        // a nonzero port are set.
        if (webServiceInfo && httpsPort != 0)
        {
            app.UseHttpsRedirection();
        }

        return app;
    }
}
