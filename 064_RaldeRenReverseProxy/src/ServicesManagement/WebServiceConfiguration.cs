namespace RaldeRen.ServicesManagement;

/// <summary>
/// The settings file (appsettings.json) of the web services host as the Server Manager reads and
/// passes it on: the web UI static file options; CacheEnabledPropertyPath is the configuration key
/// of the cache flag (given on the host's command line as --key=value).
/// </summary>
public class WebServiceConfiguration
{
    public const string CacheEnabledPropertyPath = nameof(WebUiStaticFileOptions) + ":" + nameof(RaldeRen.ServicesManagement.WebUiStaticFileOptions.CacheEnabled);

    public WebUiStaticFileOptions WebUiStaticFileOptions { get; set; } = new();
}
