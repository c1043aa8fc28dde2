/*
 * Supervises the web services console process and its one configurable value, the static-file
 * cache flag. The flag lives in the project configuration. At launch it is passed to the process
 * as a command-line override. GetConfigurationAsync merges it into the JSON it returns, reading
 * appsettings.custom.json when present and appsettings.json otherwise. Setting the value only
 * updates the configuration object, and HandleConfigurationChangedAsync restarts the process so it
 * starts with the stored value.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;
using RaldeRen.Server.Management;
using RaldeRen.ServerManager.OemDeviceInfo.Shared;
using RaldeRen.ServicesManagement;
using RaldeRen.Services.ServerManagement;
using RaldeRen.Services.ServerManagement.PowerFail;

namespace RaldeRen.ServerManager;


internal class WebServicesProcessManager : ServerProcessManager, IServiceServerProcess
{
    [Obsolete("Use constructor with parameters", true)]
    public WebServicesProcessManager() : this(default, default) { }

    internal WebServicesProcessManager(ApplicationProcessSnapshot processSnapshot, ServerProjectManager serverProjectManager) :
        base("SybeRen.Web.Services.Console", processSnapshot, serverProjectManager)
    { }

    protected override Process GetRunningProcess(ApplicationProcessSnapshot processSnapshot)
    {
        return processSnapshot.GetRunningProcess<WebServicesProcessManager>(this);
    }

    /// <summary>
    /// The custom file is used alone whenever it exists; its content is not combined with
    /// appsettings.json.
    /// </summary>
    string GetAppSettingsFileName()
    {
        string settingsJsonFile = Path.Combine(AssemblyDirectory, "appsettings.custom.json");
        if(File.Exists(settingsJsonFile))
        {
            return settingsJsonFile;
        }
        return Path.Combine(AssemblyDirectory, "appsettings.json");
    }
    #nullable enable
    
    public async Task<string?> GetConfigurationAsync()
    {
        var config = await ServicesConfigurationExtensions.CreateFromJsonFileAsync<WebServiceConfiguration>(GetAppSettingsFileName()).ConfigureAwait(false);
        var webServerConfig = config.WebUiStaticFileOptions;

        // The cache flag from the settings file is replaced by the project configuration value
        // before the whole object is serialized again.
        webServerConfig.CacheEnabled = await ProjectManager
            .GetConfigurationValueAsync(cfg => cfg.IsWebServerCacheEnabled)
            .ConfigureAwait(false);
        return await ServicesConfigurationExtensions.ToJsonStringAsync(config).ConfigureAwait(false);
    }
    
    #nullable disable
    
    protected override async Task<Process> OnStartNewProcessAsync(ProcessStartInfo startInfo)
    { 
        var cacheEnabled = await ProjectManager
            .GetConfigurationValueAsync(cfg => cfg.IsWebServerCacheEnabled)
            .ConfigureAwait(false);

        // When no value is configured, the launch arguments are left unchanged.
        if (cacheEnabled.HasValue)
        {
            // For example, an enabled cache yields "--" followed by the property path and "=true".
            startInfo.Arguments = "--"+ WebServiceConfiguration.CacheEnabledPropertyPath + "=" + (cacheEnabled.Value ? "true" : "false");
        }

        return await base.OnStartNewProcessAsync(startInfo).ConfigureAwait(false);
    }

    public Task<bool> SetConfigurationAsync(ServerManagerConfiguration config, string parameterPath, object value)
    {
        // Any other path is rejected with false, and the configuration is left unchanged.
        if(parameterPath != WebServiceConfiguration.CacheEnabledPropertyPath)
            return Task.FromResult(false);

        var oldValue = config.IsWebServerCacheEnabled;
        // Convert.ToBoolean accepts booleans, numbers and "true"/"false" strings, and throws
        // FormatException for other strings. The result is true when the value was unset or
        // differs: unset to false gives true, and true to true gives false.
        config.IsWebServerCacheEnabled = Convert.ToBoolean(value);
        return Task.FromResult(!oldValue.HasValue || oldValue.Value != config.IsWebServerCacheEnabled.Value);
    }

    public override async Task HandleConfigurationChangedAsync()
    {
        // Shuts down with a 10 ms timeout and then starts through StartServiceAsync, so the
        // restart still respects the enable flags and the remaining attempts.
        await ShutdownAsync(TimeSpan.FromMilliseconds(10)).ConfigureAwait(false);
        await StartServiceAsync(CancellationToken.None).ConfigureAwait(false);
        await base.HandleConfigurationChangedAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Returns true only when the flag actually changes. The retry budget is refilled regardless of
    /// the result.
    /// </summary>
    public Task<bool> SetStartEnabledAsync(ServerManagerConfiguration config, bool enabled)
    {
        var oldValue = config.IsWebServiceEnabled;
        config.IsWebServiceEnabled = enabled;
        ResetStartAttempts();
        return Task.FromResult(oldValue != enabled);
    }

    public override bool GetStartEnabled(ServerManagerConfiguration config)
    {
        return config.IsWebServiceEnabled;
    }
#pragma warning disable IDE0041
    /// <summary>
    /// True forces a start and false marks the process as disabled. With no value set,
    /// IsWebServiceEnabled decides.
    /// </summary>
    public override bool IsStartForced => Settings.StartWebServices == true;
    public override bool IsDisabled => Settings.StartWebServices == false;
#pragma warning restore IDE0041

    protected override string GetApplicationDirectory(ServerManagerSettings settings) => settings?.WebServicesDirectory;

    Task<ProcessStatus> IServiceServerProcess.GetStatusAsync() => base.GetStatusAsync();
}
