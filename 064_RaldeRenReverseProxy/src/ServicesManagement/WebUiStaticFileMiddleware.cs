using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Net.Http.Headers;

namespace RaldeRen.ServicesManagement;

/// <summary>
/// Serves the web UI files of the host's web root under <see cref="WebUiStaticFileOptions.MatchUrl"/>:
/// a request for the folder itself gets its index.html, other requests the file of that path;
/// with caching disabled every answer carries no-cache headers. Requests that match no file go on
/// to the next middleware.
/// </summary>
public class WebUiStaticFileMiddleware
{
    private const string DefaultFile = "index.html";

    private readonly PathString matchUrl;
    private readonly IWebHostEnvironment environment;
    private readonly StaticFileMiddleware staticFileMiddleware;

    public WebUiStaticFileMiddleware(RequestDelegate next, IWebHostEnvironment environment, IOptions<WebUiStaticFileOptions> options, ILoggerFactory loggerFactory)
    {
        var webUiOptions = options.Value;
        this.environment = environment;
        this.matchUrl = string.IsNullOrEmpty(webUiOptions.MatchUrl) || webUiOptions.MatchUrl == "/"
            ? PathString.Empty
            : new PathString("/" + webUiOptions.MatchUrl.Trim('/'));

        var staticFileOptions = new StaticFileOptions
        {
            RequestPath = this.matchUrl,
            FileProvider = environment.WebRootFileProvider,
        };
        if (webUiOptions.CacheEnabled == false)
        {
            staticFileOptions.OnPrepareResponse = ctx =>
            {
                var headers = ctx.Context.Response.GetTypedHeaders();
                headers.CacheControl = new CacheControlHeaderValue
                {
                    NoCache = true,
                    NoStore = true,
                    MustRevalidate = true,
                    MaxAge = TimeSpan.Zero,
                };
                headers.Expires = DateTimeOffset.MinValue;
            };
        }

        this.staticFileMiddleware = new StaticFileMiddleware(next, environment, Options.Create(staticFileOptions), loggerFactory);
    }

    public Task Invoke(HttpContext context)
    {
        var request = context.Request;
        if (request.Path.StartsWithSegments(this.matchUrl, out var remaining)
            && (!remaining.HasValue || remaining == "/")
            && this.environment.WebRootFileProvider.GetFileInfo(DefaultFile).Exists)
        {
            request.Path = this.matchUrl.Add("/" + DefaultFile);
        }

        return this.staticFileMiddleware.Invoke(context);
    }
}
