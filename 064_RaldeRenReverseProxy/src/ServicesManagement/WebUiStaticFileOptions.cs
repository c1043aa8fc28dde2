namespace RaldeRen.ServicesManagement;

/// <summary>
/// The "WebUiStaticFileOptions" configuration section of the web services host: the URL path the
/// web UI files are served under, and whether browsers may cache them.
/// </summary>
public class WebUiStaticFileOptions
{
    /// <summary>
    /// The request path prefix of the web UI, e.g. "/webui"; empty serves it from the root.
    /// </summary>
    public string MatchUrl { get; set; }

    /// <summary>
    /// False sends no-cache headers; null (not configured) leaves caching to the browser.
    /// </summary>
    public bool? CacheEnabled { get; set; }
}
