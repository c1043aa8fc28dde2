/*
 * Works out which license the server runs under and hands it to callers. It tries a JSON license
 * file in the configured license directory first. On systems that are not cross-platform it then
 * tries a development license from an INI/MAC file or a dongle, and otherwise falls back to the
 * Demo license. The chosen license lives in currentLicense behind an async lock;
 * SetCurrentLicenseAsync replaces it and raises LicenseChanged, and until InitializeAsync runs,
 * plain reads get Demo. Project requests try an OEM license file in the project's directories,
 * then the device license, then a dongle bound to that host in a DR that polls it and drops to
 * Demo when it is lost. Shared license values are handed out and released per project server
 * version, using the project-server entry of the current license.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using RaldeRen.Async;
using RaldeRen.Diagnostics;
using RaldeRen.IniFile;
using RaldeRen.License;
using RaldeRen.LicenseManagement;
using RaldeRen.Licensing;
using RaldeRen.Licensing.IniFile;
using RaldeRen.NetCommands.Client;
using RaldeRen.NetCommands.Extensions;
using RaldeRen.ProjectDeployment;
using RaldeRen.Runtime.Security;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Licensing;

internal class LicenseManager : ILicenseManager, IProjectHostLicense, IAsyncDisposable
{
    /// <summary>
    /// Name of the JSON device license inside Settings.LicenseDirectory; it is read at load,
    /// overwritten by SetDeviceLicenseAsync and reported as the default FileName in configurations.
    /// </summary>
    public const string JsonLicenseFileName = "torrerel.license";

    private readonly ServerProjectManager serverManager;
    /// <summary>
    /// Serializes every read and write of currentLicense between GetCurrentLicenseAsync and
    /// SetCurrentLicenseAsync.
    /// </summary>
    private readonly AsyncLock licenseLock = new();
    /// <summary>
    /// Null until the first SetCurrentLicenseAsync or forced reload; every reader substitutes Demo
    /// for null.
    /// </summary>
    private ILicenseInformation? currentLicense;
    /// <summary>
    /// Holds at most one dongle binding, tied to a single project host. It is created by
    /// TryGetDongleLicenseAsync and cleared when that host unloads or the dongle is reported
    /// removed.
    /// </summary>
    private DR? dr;
    /// <summary>
    /// Keyed by project server version. Lookups use RuntimeVersion.FromVersion().ToKey(), so only
    /// hosts whose runtime maps to one of the two entries built in the constructor can get shared
    /// values.
    /// </summary>
    private readonly Dictionary<string, SharedLicenseValues> sharedLicenseValues;

    public LicenseManager(ServerProjectManager serverManager)
    {
        this.serverManager = serverManager;
        // Demo has source Unknown, result ProjectNotLoaded and a license file holding only the
        // device id. It is the fallback for every failed lookup and the license set after a dongle
        // is removed.
        Demo = new LicenseInformation(LicenseSource.Unknown, ValidationResult.ProjectNotLoaded,
            new LicenseFile { DeviceId = this.serverManager.Settings.GetDeviceId() });
        // ToDictionary throws on a repeated ProjectServerVersion, so each entry here must carry a
        // distinct version.
        sharedLicenseValues = new SharedLicenseValues[]
        {
            new(KnownProjectServer.RaldeRen5, TraceSource),
            new(KnownProjectServer.SybeRen, TraceSource)
        }.ToDictionary(x => x.ProjectServerVersion);
    }

    private LicenseInformation Demo { get; }

    private ServerManagerTraceSource TraceSource => ServerProjectManager.TraceSource;

    public async ValueTask DisposeAsync()
    {
        // The dongle binding is the only resource this class disposes; without one there is
        // nothing to release.
        if (dr != null)
            await dr.DisposeAsync().ConfigureAwait(false);
    }

    public async Task<string> GetDeviceLicenseConfigurationAsync()
    {
        return (await GetConfigurationAsync().ConfigureAwait(false)).ToJson();
    }

    /// <summary>
    /// Returns the plain JSON-file configuration unless three things hold: the host is registered,
    /// the OEM device entries name a license file, and that file exists in one of the host's
    /// license directories. Only then does it report the OEM file name. For example, with
    /// projectDir "/p" and "a.lic" found in "/p/License", FileName becomes "a.lic".
    /// </summary>
    public async Task<string> GetProjectLicenseConfigurationAsync(string projectName, string version,
        ProjectHostHandling hostHandling = ProjectHostHandling.CurrentSessionHost | ProjectHostHandling.RedirectToServiceHost)
    {
        if (!serverManager.ServerProjectHosts.TryGetValue(
                ServerProjectHostCollection.CreateKey(projectName, version, hostHandling),
                out IProjectHost? projectHost))
            return (await GetConfigurationAsync().ConfigureAwait(false)).ToJson();

        IReadOnlyCollection<RemDeviceInformationEntry> deviceInformationEntries =
            await serverManager.GetOemDeviceInformationEntriesAsync().ConfigureAwait(false);
        if (!deviceInformationEntries.TryGetOemLicFileName(out string? licFileName) || string.IsNullOrEmpty(licFileName))
            return (await GetConfigurationAsync().ConfigureAwait(false)).ToJson();

        // Read without loading, so before InitializeAsync this is Demo's Unknown source.
        LicenseSource licSource = (await GetCurrentLicenseAsync(false).ConfigureAwait(false)).Source;
        string[] licenseFileDirs = GetLicenseFileDirs(projectHost.ProjectDir).ToArray();
        // Directories are probed in GetLicenseFileDirs order and the first hit returns; only the
        // file name is reported, not the directory it was found in.
        foreach (string licenseFileDir in licenseFileDirs)
        {
            if (File.Exists(Path.Combine(licenseFileDir, licFileName)))
                return (await GetConfigurationAsync(licFileName, licSource).ConfigureAwait(false)).ToJson();
        }

        return (await GetConfigurationAsync().ConfigureAwait(false)).ToJson();
    }

    public event EventHandler<LicenseEventArgs>? LicenseChanged;

    public async Task InitializeAsync()
    {
        ILicenseInformation? loadedLicense = await LoadLicenseAsync().ConfigureAwait(false);
        await SetCurrentLicenseAsync(loadedLicense ?? Demo).ConfigureAwait(false);
    }

    /// <summary>
    /// Declared async void, so no exception can reach the caller; everything is caught and traced
    /// instead.
    /// </summary>
    public async void OnServerProjectUnloaded(IProjectHost? host)
    {
        try
        {
            if (host == null)
                return;

            // The dongle binding is disposed only when it belongs to the unloaded host; a binding
            // for another host stays in place.
            if (dr?.IsLicensed(host) ?? false)
            {
                await dr.DisposeAsync().ConfigureAwait(false);
                dr = null;
            }

            (bool result, IProjectServer? projectServer, SharedLicenseValues? sharedLicenseValues) =
                await TryGetProjectHostLicenseValuesAsync(host).ConfigureAwait(false);
            // Frees every shared value the host held for the project server version of its
            // runtime.
            if (result && sharedLicenseValues != null)
                sharedLicenseValues.ReleaseValues(host, projectServer!);
        }
        catch (Exception ex)
        {
            TraceSource.TraceException(RuntimeManagementTraceGroups.License, ex.Message);
        }
    }

    public async Task SetDeviceLicenseConfigurationAsync(string deviceLicenseConfiguration)
    {
        var newConfig = DeviceLicenseConfiguration.FromJson(deviceLicenseConfiguration);
        // Unparseable input leaves the configuration and the current license untouched.
        if (newConfig == null)
            return;

        // The delegate reports whether any flag changed, and only a change triggers the
        // configuration event and a license reload.
        if (await serverManager.ModifyConfigurationAsync(config =>
            {
                bool changed = false;
                if (config.IsLicenseFileEnabled != newConfig.Enabled)
                {
                    config.IsLicenseFileEnabled = newConfig.Enabled;
                    changed = true;
                }

                // When running cross-platform with the dongle enabled, the dongle is switched off
                // and newConfig.DongleEnabled is ignored. In every other case the dongle flag
                // follows newConfig.
                if (Environment.OSVersion.IsCrossPlatform() && config.IsDongleEnabled)
                {
                    config.IsDongleEnabled = false;
                    changed = true;
                }
                else if (config.IsDongleEnabled != newConfig.DongleEnabled)
                {
                    config.IsDongleEnabled = newConfig.DongleEnabled;
                    changed = true;
                }

                return Task.FromResult(changed);
            }).ConfigureAwait(false))
        {
            // The configuration event fires before the reload; the reload then reads the new
            // flags, so turning the license file off makes LoadLicenseAsync skip the JSON file.
            var config = await GetConfigurationAsync().ConfigureAwait(false);
            OnConfigurationChanged(config);
            var loadedLicense = await LoadLicenseAsync().ConfigureAwait(false);
            await SetCurrentLicenseAsync(loadedLicense ?? Demo).ConfigureAwait(false);
        }
    }


    Task<string> ILicenseManager.GetDeviceIdAsync() => Task.FromResult(serverManager.Settings.GetDeviceId());

    async Task<JsonLicense> ILicenseManager.GetDeviceLicenseAsync()
    {
        // Passing true reloads from file or dongle when the current license is missing or invalid,
        // before it is reported.
        var licenseInformation = await GetCurrentLicenseAsync(true).ConfigureAwait(false);
        return new JsonLicense
            { Json = licenseInformation.LicenseFile.ToJson(), Validation = licenseInformation.Result, Source = licenseInformation.Source };
    }

    async Task<JsonLicense> ILicenseManager.GetProjectLicenseInfoAsync(string projectName, string version,
        ProjectHostHandling hostHandling)
    {
        if (!serverManager.ServerProjectHosts.TryGetValue(
                ServerProjectHostCollection.CreateKey(projectName, version, hostHandling), out IProjectHost? projectHost))
        {
            return new JsonLicense
                { Source = LicenseSource.Unknown, Validation = ValidationResult.ProjectNotLoaded };
        }

        // Only hosts that are neither loaded nor running are resolved here; a loaded or running
        // host ends in NotSupportedException.
        if (!projectHost.IsLoadedOrRunning)
        {
            ILicenseInformation projectLicense = await LoadProjectLicenseAsync(projectHost).ConfigureAwait(false);
            return new JsonLicense
                { Json = projectLicense.LicenseFile.ToJson(), Source = projectLicense.Source, Validation = projectLicense.Result };
        }

        throw new NotSupportedException();
    }

    async Task<LicenseValuesResult> ILicenseManager.GetProjectLicenseValuesAsync(string projectName, string version,
        ProjectHostHandling hostHandling)
    {
        if (!serverManager.ServerProjectHosts.TryGetValue(
                ServerProjectHostCollection.CreateKey(projectName, version, hostHandling),
                out IProjectHost? projectHost))
        {
            return new LicenseValuesResult
            {
                LicenseValues = Array.Empty<NamedLicenseValue>(),
                Validation = ValidationResult.ProjectNotLoaded,
                Source = LicenseSource.Unknown
            };
        }

        // An unloaded host gets values from its resolved project license. A loaded or running host
        // is asked through the in-process channel first.
        if (!projectHost.IsLoadedOrRunning)
        {
            ILicenseInformation projectLicense = await LoadProjectLicenseAsync(projectHost).ConfigureAwait(false);
            return new LicenseValuesResult
            {
                LicenseValues = projectLicense.LicenseFile.GetLicenseValues().ToArray(),
                Source = projectLicense.Source,
                Validation = projectLicense.Result
            };
        }

        using ChannelServerClient<IProjectLicense> projectLicenseClient =
            await serverManager.InProcChannelClient.CreateProxyAsync<IProjectLicense>().ConfigureAwait(false);
        // When the channel is not connected, it falls back to the same local resolution used for
        // an unloaded host.
        if (projectLicenseClient.IsConnected)
            return await projectLicenseClient.Interface.GetCurrentValuesAsync(null).ConfigureAwait(false);

        ILicenseInformation license = await LoadProjectLicenseAsync(projectHost).ConfigureAwait(false);
        return new LicenseValuesResult
        {
            LicenseValues = license.LicenseFile.GetLicenseValues().ToArray(),
            Source = license.Source,
            Validation = license.Result
        };
    }

    async Task<ValidationResult> ILicenseManager.SetDeviceLicenseAsync(string jsonData)
    {
        try
        {
            // LicenseInformation validates the parsed file against the settings. A license that is
            // not valid is returned as the result but is neither written to disk nor made current.
            var licenseInformation = new LicenseInformation(LicenseFile.FromJson(jsonData), serverManager.Settings);
            if (licenseInformation.Result.IsValid())
            {
                if (!Directory.Exists(serverManager.Settings.LicenseDirectory))
                {
                    TraceSource.TraceInformation(RuntimeManagementTraceGroups.License,
                        $"Create license directory '{serverManager.Settings.LicenseDirectory}'.");
                    // The directory may not exist on a fresh device, and writing the file would
                    // fail without it.
                    Directory.CreateDirectory(serverManager.Settings.LicenseDirectory);
                }

                // Written before it is made current, so a failed write goes to the catch and
                // returns Invalid with the old license still active.
                await File.WriteAllTextAsync(Path.Combine(serverManager.Settings.LicenseDirectory, JsonLicenseFileName), jsonData).ConfigureAwait(false);
                await SetCurrentLicenseAsync(licenseInformation).ConfigureAwait(false);
            }

            return licenseInformation.Result;
        }
        catch (Exception e)
        {
            TraceSource.TraceError(RuntimeManagementTraceGroups.License,
                $"Error setting license '{e.Message}'");
            // Any failure, including malformed JSON, is reported as Invalid rather than thrown.
            return ValidationResult.Invalid;
        }
    }

    async Task<ProjectLicense> IProjectHostLicense.GetLicenseAsync(Guid projectId)
    {
        // An unknown project id yields an empty Json string with ProjectNotLoaded.
        IProjectHost? projectHost = serverManager.ServerProjectHosts.GetItem(projectId);
        if (projectHost == null)
        {
            return new JsonLicense
                { Json = string.Empty, Source = LicenseSource.Unknown, Validation = ValidationResult.ProjectNotLoaded };
        }

        var license = await LoadProjectLicenseAsync(projectHost).ConfigureAwait(false);
        return new JsonLicense
        {
            Json = CryptoHelper.Encrypt(license.LicenseFile.ToJson()),
            Validation = license.Result,
            Source = license.Source
        };
    }

    async Task<string[]> IProjectHostLicense.GetSharedValuesAsync(Guid projectId)
    {
        (bool result, IProjectHost? _, IProjectServer? _, SharedLicenseValues? sharedLicenseValues) =
            await TryGetProjectHostLicenseValuesAsync(projectId).ConfigureAwait(false);
        // Empty when the host is unknown, the current license has no entry for its version, or the
        // version is not one of the shared keys.
        return result && sharedLicenseValues != null
            ? sharedLicenseValues.GetPropertyFullNames()
            : Array.Empty<string>();
    }

    async Task IProjectHostLicense.ReleaseSharedLicenseValueAsync(Guid projectId, string valuePropertyName,
        object? currentValue)
    {
        (bool result, IProjectHost? projectHost, IProjectServer? projectServer, SharedLicenseValues? sharedLicenseValues) =
            await TryGetProjectHostLicenseValuesAsync(projectId).ConfigureAwait(false);
        // Silently does nothing in the same cases in which GetSharedValuesAsync returns an empty
        // array.
        if (result && sharedLicenseValues != null)
            sharedLicenseValues.ReleaseValue(projectHost!, projectServer!, valuePropertyName);
    }

    async Task<LicenseValue?> IProjectHostLicense.RequestSharedLicenseValueAsync(Guid projectId,
        string valuePropertyName, object? requestedValue)
    {
        (bool result, IProjectHost? projectHost, IProjectServer? projectServer, SharedLicenseValues? sharedLicenseValues) =
            await TryGetProjectHostLicenseValuesAsync(projectId).ConfigureAwait(false);
        // Null signals that no shared value pool applies to this host; otherwise
        // SharedLicenseValues decides what is granted.
        return result && sharedLicenseValues != null
            ? sharedLicenseValues.RequestValue(projectHost!, projectServer!, valuePropertyName, requestedValue)
            : null;
    }

    internal async Task<int> GetProjectServerLimitationsAsync(string version)
    {
        var licenseInformation = await GetCurrentLicenseAsync(false).ConfigureAwait(false);
        // Zero when the current license has no project server entry for the version. The license
        // is not loaded here, so Demo applies before initialization.
        return licenseInformation.LicenseFile is { } licenseFile &&
               licenseFile.TryGetProjectServer(version.FromVersion(), out RaldeRenCPS raldeRenCps)
            ? raldeRenCps.MaxProjectServers
            : 0;
    }

    /// <summary>
    /// Search order for license files: the project dir, its "License" subfolder, on cross-platform
    /// systems also "license" because file names can be case-sensitive there, then the device
    /// license directory. Callers materialize the list with ToArray.
    /// </summary>
    private IEnumerable<string> GetLicenseFileDirs(string projectDir)
    {
        yield return projectDir;
        yield return Path.Combine(projectDir, "License");
        if (Environment.OSVersion.IsCrossPlatform())
            yield return Path.Combine(projectDir, "license");
        yield return serverManager.Settings.LicenseDirectory;
    }

    /// <summary>
    /// Builds the configuration from the current server flags and the license directory; FileName
    /// defaults to JsonLicenseFileName.
    /// </summary>
    private Task<DeviceLicenseConfiguration> GetConfigurationAsync(
        string licFileName = JsonLicenseFileName, LicenseSource source = LicenseSource.Json) =>
        serverManager.GetConfigurationValueAsync(smConfig =>
            new DeviceLicenseConfiguration
            {
                Directory = serverManager.Settings.LicenseDirectory,
                Enabled = smConfig.IsLicenseFileEnabled,
                DongleEnabled = smConfig.IsDongleEnabled,
                FileName = licFileName
            });

    /// <summary>
    /// The load runs while the lock is held, so no SetCurrentLicenseAsync can interleave with it.
    /// Unlike SetCurrentLicenseAsync, this path raises no LicenseChanged.
    /// </summary>
    private async Task<ILicenseInformation> GetCurrentLicenseAsync(bool loadIfInvalid)
    {
        using (await licenseLock.LockAsync())
        {
            // A reload happens only when asked for and the license is null or invalid; a valid
            // current license is kept as is.
            if (loadIfInvalid && (!currentLicense?.Result.IsValid() ?? true))
            {
                var info = await LoadLicenseAsync().ConfigureAwait(false);
                // LoadLicenseAsync may return null, which is stored as such and answered with Demo
                // below.
                currentLicense = info;
            }

            return currentLicense ?? Demo;
        }
    }

    /// <summary>
    /// Tries the JSON file first, then a development license. It returns null when nothing was read
    /// or the license has expired, and Demo when an exception occurs.
    /// </summary>
    private async Task<ILicenseInformation?> LoadLicenseAsync()
    {
        try
        {
            var (licenseInformation, licRead) = await TryDeserializeLicenseFileAsync().ConfigureAwait(false);
            if (!licRead)
                (licenseInformation, licRead) = await TryLoadDevelopmentLicenseAsync().ConfigureAwait(false);

            if (!licRead || licenseInformation == null)
                return null;

            // Invalid licenses are returned unchanged so callers can report the failure, and a
            // default ExpirationDate means no expiry check. Example: an expiry equal to today
            // still passes; yesterday's leads to null and the caller falls back to Demo.
            if (!licenseInformation.Result.IsValid() || licenseInformation.LicenseFile.ExpirationDate == default)
                return licenseInformation;

            if (licenseInformation.LicenseFile.ExpirationDate >= DateTime.Today)
            {
                TraceSource.TraceInformation(RuntimeManagementTraceGroups.License,
                    $"License valid until '{licenseInformation.LicenseFile.ExpirationDate}'.");
                return licenseInformation;
            }

            TraceSource.TraceError(RuntimeManagementTraceGroups.License,
                $"License expired '{licenseInformation.LicenseFile.ExpirationDate}' running as Demo.");
            return null;
        }
        catch (Exception e)
        {
            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License,
                $"Error loading license '{e.Message}'");
            return Demo;
        }
    }

    /// <summary>
    /// Order of precedence: the OEM license of the host, then the device license, then a dongle
    /// bound to the host. A null host gets the device license directly.
    /// </summary>
    private async Task<ILicenseInformation> LoadProjectLicenseAsync(IProjectHost? projectHost)
    {
        if (projectHost != null)
        {
            (LicenseInformation? oemLicense, bool result) = await TryLoadOemLicenseAsync(projectHost).ConfigureAwait(false);
            if (result)
                return oemLicense!;
        }

        var licenseInformation = await GetCurrentLicenseAsync(false).ConfigureAwait(false);
        if (projectHost == null)
            return licenseInformation;

        // A JSON or Base64 device license covers every project host. Any other source, such as a
        // dongle, an INI file or Demo, leads to a dongle lookup for this host.
        if (licenseInformation.Source == LicenseSource.Json || licenseInformation.Source == LicenseSource.Base64)
        {
            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License, $"Using JSON license for project host.");
            return licenseInformation;
        }

        // Item2 is Demo when dongles are disabled, none is found or verified, or the dongle is
        // already bound to a different host.
        return (await TryGetDongleLicenseAsync(projectHost).ConfigureAwait(false)).Item2;
    }

    private void OnConfigurationChanged(DeviceLicenseConfiguration configuration)
    {
        LicenseChanged?.Invoke(this, new LicenseEventArgs { Configuration = configuration.ToJson() });
    }

    private async Task SetCurrentLicenseAsync(ILicenseInformation licenseInformation)
    {
        // Only the assignment is locked; tracing and LicenseChanged run after the lock is
        // released.
        using (await licenseLock.LockAsync().ConfigureAwait(false))
        {
            currentLicense = licenseInformation;
        }

        TraceSource.TraceInformation(RuntimeManagementTraceGroups.License,
            $"Current license is from {licenseInformation.Source} result {licenseInformation.Result}.");

        foreach (var info in licenseInformation.LicenseFile.GetLicenseValues())
        {
            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License,
                $"Licensed '{info.Name}': {info.License}.");
        }

        // Raised on every call, even when the new license equals the old one.
        LicenseChanged?.Invoke(this,
            new LicenseEventArgs
                { License = new JsonLicense { Json = licenseInformation.LicenseFile.ToJson(), Source = licenseInformation.Source, Validation = licenseInformation.Result } });
    }

    private async Task<(ILicenseInformation? licenseInformation, bool licRead)> TryDeserializeLicenseFileAsync()
    {
        // With the license file disabled, the file is not read at all and the caller moves on to
        // the development license.
        if (!await serverManager.GetConfigurationValueAsync(config => config.IsLicenseFileEnabled)
                .ConfigureAwait(false))
        {
            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License, "Licence from file is disabled.");
            return (null, false);
        }

        string licPath = Path.Combine(serverManager.Settings.LicenseDirectory, JsonLicenseFileName);
        if (!File.Exists(licPath))
        {
            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License, $"Licence file '{licPath}' does not exist.");
            return (null, false);
        }

        TraceSource.TraceInformation(RuntimeManagementTraceGroups.License, $"Try get license from file '{licPath}'.");
        var licenseFile = LicenseFile.FromJson(await File.ReadAllTextAsync(licPath).ConfigureAwait(false));
        // licRead is true once the file parsed, whether or not it validated. A parse exception
        // propagates to LoadLicenseAsync, which returns Demo.
        return (new LicenseInformation(licenseFile, serverManager.Settings), true);
    }

    /// <summary>
    /// Null when the dongle trace group is off, so readers are created without a trace callback.
    /// </summary>
    private Func<DebugTraceLevel, string, IDisposable>? TraceDongleAction => TraceSource.IsTraceGroupEnabled(RuntimeManagementTraceGroups.Dongle) ? DongleTrace : null;

    private IDisposable? DongleTrace(DebugTraceLevel level, string message)
    {
        // DurationStart returns a duration tracker for the caller to dispose. Every other level is
        // written at once and returns null.
        if (level == DebugTraceLevel.DurationStart)
            return TraceSource.GetDurationTracker(RuntimeManagementTraceGroups.License | RuntimeManagementTraceGroups.Dongle, message);

        TraceSource.WriteLine(level, RuntimeManagementTraceGroups.License | RuntimeManagementTraceGroups.Dongle, message);
        return null;
    }

    private async Task<(bool, ILicenseInformation)> TryGetIniFileLicenseAsync()
    {
        using var iniFileReader = new IniFileReader(TraceDongleAction);
        // Only the license directory is searched for the MAC file.
        var result = await iniFileReader.ReadMacFileAsync(new[] { serverManager.Settings.LicenseDirectory }).ConfigureAwait(false);
        // Requires both a valid read and a development license type; the result is labelled
        // ThirdPartyDongle.
        if (result.IsValid() && VerifyDevelopmentLicense(iniFileReader))
        {
            TraceSource.TraceInformation(RuntimeManagementTraceGroups.License,
                $"Dongle of type '{iniFileReader.Type}' detected.");
            return (true,
                new LicenseInformation(iniFileReader, ValidationResult.ThirdPartyDongle, false));
        }

        TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License,
            $"No valid license file found ({result}) or license type '{iniFileReader.Type}' is not allowed for development.");
        return (false, Demo);
    }

    /// <summary>
    /// Returns true only for a verified development dongle. With a null host the reader is closed
    /// after the license is copied out of it. With a host the reader stays open inside a new DR
    /// bound to that host.
    /// </summary>
    private async Task<(bool, ILicenseInformation)> TryGetDongleLicenseAsync(IProjectHost? projectHost)
    {
        try
        {
            if (!await serverManager.GetConfigurationValueAsync(config => config.IsDongleEnabled)
                    .ConfigureAwait(false))
            {
                return (false, Demo);
            }

            // With a binding in place the reader is not touched again: only the bound host is
            // licensed, and any other host gets Demo.
            if (dr != null)
            {
                if (dr.IsLicensed(projectHost))
                    return (true, dr);

                return (false, Demo);
            }

            var utools = new DongleReader(TraceDongleAction);

            // The argument is true for the device-level check done without a host.
            if (!await utools.InitAsync(projectHost == null))
            {
                TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License, "Failed to initialise UTools.");
                await utools.ExitAsync().ConfigureAwait(false);
                return (false, Demo);
            }

            var dongleType = utools.Type;
            if (dongleType == DongleType.None)
            {
                await utools.ExitAsync().ConfigureAwait(false);
                return (false, Demo);
            }
            
            // An Other dongle gives Demo; the reader is closed as in the None and unverified cases.
            if (dongleType == DongleType.Other)
            {
                await utools.ExitAsync().ConfigureAwait(false);
                return (false, Demo);
            }
            
            TraceSource.TraceInformation(RuntimeManagementTraceGroups.License,
                $"Dongle of type '{dongleType}' detected.");

            // Every path that does not hand the reader to a DR closes it first with ExitAsync.
            if (!VerifyDevelopmentLicense(utools))
            {
                await utools.ExitAsync().ConfigureAwait(false);
                return (false, Demo);
            }

            if (projectHost == null)
            {
                // The license values are copied into LicenseInformation before ExitAsync closes
                // the reader.
                var licenseInformation = new LicenseInformation(utools, ValidationResult.ThirdPartyDongle, false);
                await utools.ExitAsync().ConfigureAwait(false);
                return (true, licenseInformation);
            }

            // DR takes ownership of the open reader and calls DongleRemoved when its periodic
            // check fails.
            dr = new DR(utools, dongleType, projectHost, DongleRemoved);
            return (true, dr);
        }
        catch (Exception e)
        {
            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License,
                $"Failed to access UTools: {e.Message}");
            return (false, Demo);
        }
    }

    private bool VerifyDevelopmentLicense(IIniFileReader iniFileReader)
    {
        // Either flag is enough; a license carrying neither is refused.
        if (iniFileReader.GetLicenseType().HasFlag(LicenseTypes.Development) ||
            iniFileReader.GetLicenseType().HasFlag(LicenseTypes.DeviceDependendAndDevelopment))
        {
            return true;
        }

        TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License,
            $"Dongle of type '{iniFileReader.Type}' is only as Development license allowed.");

        return false;
    }

    /// <summary>
    /// Switches to Demo first, then clears dr before disposing it so that later lookups see no
    /// binding. Finally it shuts down the runtime server of the affected host.
    /// </summary>
    private async Task DongleRemoved(IProjectHost projectHost)
    {
        try
        {
            await SetCurrentLicenseAsync(Demo).ConfigureAwait(false);
            DR? removedDongle = dr;
            dr = null;
            if (removedDongle != null)
                await removedDongle.DisposeAsync().ConfigureAwait(false);

            if (projectHost != null)
                await projectHost.ShutdownRuntimeServerAsync(true).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            TraceSource.TraceError(RuntimeManagementTraceGroups.License,
                $"Error in dongle removed handler: {e.Message}");
        }
    }

    private async Task<(bool, IProjectHost?, IProjectServer?, SharedLicenseValues?)>
        TryGetProjectHostLicenseValuesAsync(Guid projectId)
    {
        // The Guid overload resolves the host and reports all-null on any failure, so callers only
        // need to test result.
        var projectHost = serverManager.ServerProjectHosts.GetItem(projectId);
        if (projectHost == null)
            return (false, null, null, null);
        (bool result, IProjectServer? projectServer, SharedLicenseValues? sharedLicenseValues) =
            await TryGetProjectHostLicenseValuesAsync(projectHost).ConfigureAwait(false);

        return result
            ? (true, projectHost, projectServer, sharedLicenseValues)
            : (false, null, null, null);
    }

    private async Task<(bool, IProjectServer?, SharedLicenseValues?)>
        TryGetProjectHostLicenseValuesAsync(IProjectHost projectHost)
    {
        var currentLicenseInformation = await GetCurrentLicenseAsync(false).ConfigureAwait(false);
        // Both the license entry for the runtime version and a matching shared-values pool must
        // exist; cps becomes the IProjectServer returned.
        if (currentLicenseInformation.LicenseFile.TryGetProjectServer(
                projectHost.RuntimeVersion.FromVersion(), out RaldeRenCPS cps) &&
            sharedLicenseValues.TryGetValue(projectHost.RuntimeVersion.FromVersion().ToKey(), out SharedLicenseValues? sharedLicenseValuesEntry))
        {
            return (true, cps, sharedLicenseValuesEntry);
        }

        return (false, null, null);
    }

    private async Task<(LicenseInformation, bool)> TryLoadOemLicenseAsync(IProjectHost projectHost)
    {
        try
        {
            IReadOnlyCollection<RemDeviceInformationEntry> deviceInformationEntries =
                await serverManager.GetOemDeviceInformationEntriesAsync().ConfigureAwait(false);
            // No OEM file name in the device information means no OEM license, and the caller
            // moves on to the device license.
            if (!deviceInformationEntries.TryGetOemLicFileName(out string? licFileName) || string.IsNullOrEmpty(licFileName))
                return (Demo, false);

            string[] licFileDirs = GetLicenseFileDirs(projectHost.ProjectDir).ToArray();
            foreach (string item in licFileDirs)
                TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License, "Using license path: " + item);
            // Created without a trace callback, unlike the development readers.
            using var licFile = new IniFileReader(null);
            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License,
                $"Try load OEM license '{licFileName}' of project '{projectHost.ProjectKey}'.");
            // Reads the named OEM file from the directories in GetLicenseFileDirs order.
            var result = await licFile.ReadOemFileAsync(licFileDirs, licFileName).ConfigureAwait(false);
            if (result.IsValid())
            {
                TraceSource.TraceInformation(RuntimeManagementTraceGroups.License,
                    $"OEM License file '{licFileName}' loaded for project '{projectHost.ProjectKey}', result={result}");
                return (new LicenseInformation(licFile, result, true), true);
            }

            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License,
                $"No valid OEM license file '{licFileName}'.");
        }
        catch (LicenseException e)
        {
            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License,
                $"Invalid OEM license '{e.Message}'");
        }
        catch (Exception e)
        {
            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.License,
                $"Error loading OEM license '{e.Message}'");
        }

        // Reached after an invalid read or any exception, so OEM failures never stop the
        // device-license fallback.
        return (Demo, false);
    }

    private async Task<(ILicenseInformation? licenseInformation, bool licRead)> TryLoadDevelopmentLicenseAsync()
    {
        // Cross-platform systems have no development license; LoadLicenseAsync then returns null
        // and the caller falls back to Demo.
        if (Environment.OSVersion.IsCrossPlatform())
        {
            return (Demo, false);
        }

        (bool result, ILicenseInformation? info) = await TryGetIniFileLicenseAsync().ConfigureAwait(false);

        if (result)
            return (info, true);

        (result, info) = await TryGetDongleLicenseAsync(null).ConfigureAwait(false);
        return (info, result);
    }

    /// <summary>
    /// Dongle license bound to a single project host. It keeps the dongle reader open and runs a
    /// background task that checks the dongle every five minutes until cancelled or a check fails.
    /// </summary>
    private class DR : IAsyncDisposable, ILicenseInformation
    {
        private static readonly TimeSpan checkDongleSpan = TimeSpan.FromMinutes(5);

        private readonly Func<IProjectHost, Task> dongleErrorAction;
        private readonly DongleReader dongleReader;
        private readonly DongleType dongleType;
        private readonly IProjectHost projectHost;
        private readonly CancellationTokenSource cancellationTokenSource = new();
        /// <summary>
        /// The background polling loop; DisposeAsync awaits it after cancelling.
        /// </summary>
        private readonly Task checkDongleTask;

        public DR(
            DongleReader dongleReader,
            DongleType dongleType,
            IProjectHost projectHost,
            Func<IProjectHost, Task> dongleErrorAction)
        {
            this.dongleReader = dongleReader;
            this.dongleType = dongleType;
            this.projectHost = projectHost;
            this.dongleErrorAction = dongleErrorAction;
            Result = ValidationResult.ThirdPartyDongle;
            Source = (LicenseSource)dongleReader.Type;
            // Source is taken by casting the reader's dongle type to LicenseSource, and
            // LicenseFile is copied from the reader once.
            LicenseFile = dongleReader.ToLicenseFile(false);
            checkDongleTask = Task.Run(async () =>
            {
                while (!cancellationTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        // The delay comes before each check, so the first check runs five minutes
                        // after construction.
                        await Task.Delay(checkDongleSpan, cancellationTokenSource.Token).ConfigureAwait(false);
                        if (!await Check().ConfigureAwait(false))
                            break;
                    }
                    catch (TaskCanceledException)
                    {
                        // Cancellation from DisposeAsync ends the loop; any other exception is
                        // ignored and polling continues.
                        break;
                    }
                    catch
                    {
                        // ignored
                    }
                }
            });
        }

        public LicenseFile LicenseFile { get; }
        public ValidationResult Result { get; }
        public LicenseSource Source { get; }

        /// <summary>
        /// Compared by reference, so only the exact host instance passed at construction is
        /// licensed.
        /// </summary>
        public bool IsLicensed(IProjectHost? ph) => projectHost == ph;

        public async ValueTask DisposeAsync()
        {
            // Cancels first so the loop stops, then closes the reader, then waits for the loop
            // task to finish.
            await cancellationTokenSource.CancelAsync().ConfigureAwait(false);
            await dongleReader.ExitAsync().ConfigureAwait(false);
            await checkDongleTask.ConfigureAwait(false);
        }

        private async Task<bool> Check()
        {
            try
            {
                // Asks the open reader again for the dongle type.
                var checkDongleType = await dongleReader.CheckDongleTypeAsync();
                // Returns true when either the stored or the freshly read type is not None.
                if (dongleType != DongleType.None || checkDongleType != DongleType.None)
                    return true;
            }
            catch (Exception)
            {
            }

            // Reached when both types are None or the read threw; the host is handed to the error
            // action and polling stops.
            await dongleErrorAction(projectHost).ConfigureAwait(false);
            return false;
        }
    }
}
