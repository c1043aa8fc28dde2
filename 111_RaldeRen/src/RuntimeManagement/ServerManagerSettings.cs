/*
 * Collects the server manager's settings, mostly read from appSettings and cached per instance.
 * Most properties fill a nullable backing field on the first get and let the setter overwrite it;
 * the directory setters ignore null or empty values. Directory defaults form a chain:
 * CommonDataDirectory and the application folders default relative to SybeRenMainDirectory, which
 * comes from the registry on Windows and otherwise is the parent of the executable's folder. The
 * certificate, logging and license folders default relative to CommonDataDirectory. The file path
 * getters combine CommonDataDirectory with fixed file names, and EnumEnvironmentDirectories and
 * the path-property methods hand the resolved folders to callers.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Configuration;
using System.Runtime.CompilerServices;
using RaldeRen.Communication;
using RaldeRen.Runtime.Shared;
using Microsoft.Win32;
using RaldeRen.License;

#nullable enable

namespace RaldeRen.RuntimeManagement
{
    /// <summary>
    /// The <see cref="ServerManagerSettings"/> class handles configuration settings 
    /// for RaldeRen Runtime management.
    /// </summary>
    public class ServerManagerSettings
    {
        /// <summary>
        /// Set to <c>true</c> if authentication service should be enabled.
        /// </summary>
        private bool? isAuthenticationServiceEnabled;

        /// <summary>
        /// Set to <c>true</c> if event log should be enabled by Server Manager.
        /// </summary>
        private bool? eventLogEnabled;

        /// <summary>
        /// Gets the configured common data directory.
        /// </summary>
        private string? commonDataDirectory;

        /// <summary>
        /// Backing caches for directory properties; null means not yet resolved, and since the
        /// setters reject null or empty input, a resolved value can be replaced but never cleared
        /// to force a new configuration read.
        /// </summary>
        private string? commonLoggingDirectory;
        private string? certificateStoreDirectory;

        // for Server manager and server manager UI:
        /// <summary>
        /// gets or sets config setting for RaldeRen server. The setting can be 
        /// globally set via <see cref="ConfigurationManager.AppSettings"/> ["ServerManager.SaveConfigSetting"].
        /// </summary>
        private ConfigurationModifications? configurationModifications;

        /// <summary>
        /// Gets or sets the license directory from App.config. 
        /// </summary>
        private string ? licenseDirectory;

        /// <summary>
        /// Gets the configured runtime directory from app settings.
        /// </summary>
        private string? runtimeDebugDirectory;

        /// <summary>
        /// Holds strong-named assembly names for special user plug-ins.
        /// </summary>
        private string? oemDeviceInfoAssembly;

        /// <summary>
        /// Holds strong-named assembly names for special user plug-ins.
        /// </summary>
        private string? oemUserAuthenticationAssembly;

        /// <summary>
        /// Holds strong-named assembly names for special user plug-ins.
        /// </summary>
        private string? powerFailPlugInAssembly;

        /// <summary>
        /// Further lazily filled caches; a field that is still null is looked up again on the next
        /// get, so a setting whose default is null is re-read on every get until a value is found
        /// or assigned.
        /// </summary>
        private string? commonLogFileName;
        private bool? enablePowerFailTriggerServer;
        private string? opcUaServerDirectory;
        private string? webGatewayServerDirectory;
        private string? webServerDirectory;
        private string? serverManagerUIDirectory;
        private string? webServicesDirectory;
        private bool? waitForAutostartRunning;
        private bool? autoLogEnabled;
        private bool? tryUseWindowsRegistry;
        private int? maxProcessStartAttempts;

        /// <summary>
        /// The local application data folder name.
        /// </summary>
        public const string ProgramDataDir = @"TORREREL GmbH\RaldeRen 7\Runtime";

        /// <summary>
        /// Combined with CommonDataDirectory by GetServerManagerConfigurationFilePath; the two
        /// other file names are handled the same way by their own getters.
        /// </summary>
        public const string FileName = "ServerManager.config.xaml";

        public const string FileNameProjectRegistration = "ProjectRegistration.xaml";

        public const string FileNameWebHostConfigurations = "WebHostRegistration.xaml";

        /// <summary>
        /// Temporary caching the file path of <see cref="FileName"/>.
        /// </summary>
        private string? filePath;

        /// <summary>
        /// Caches the path built by GetProjectRegistrationFilePath.
        /// </summary>
        private string? projectRegistrationFilePath;

        /// <summary>
        /// Temporary caching the file path of <see cref="FileNameWebHostConfigurations"/>.
        /// </summary>
        private string? webHostConfigurationsFilePath;

        #region Properties

        /// <summary>
        /// The appSettings key is the property name, supplied through CallerMemberName; without it,
        /// the folder is derived from CommonDataDirectory.
        /// </summary>
        public string CertificateStoreDirectory
        {
            get
            {
                return certificateStoreDirectory ??= GetAppDataSettings(DataFolderDefaults.GetCertificateStoreDirectory);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    certificateStoreDirectory = value;
                }
            }
        }

        /// <summary>
        /// An empty or null assignment is silently ignored and keeps the earlier value; every
        /// directory setter in this class behaves this way.
        /// </summary>
        public string CommonDataDirectory
        {
            get
            {
                // Unlike the data folders below, this falls back to a folder derived from
                // SybeRenMainDirectory, because the other data folders are themselves derived
                // from this one.
                return commonDataDirectory ??= GetAppSettings(DataFolderDefaults.GetCommonDataDirectory);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    commonDataDirectory = value;
                }
            }
        }

        public string? CommonLogFileName
        {
            get
            {
                // The helper gets the default first and the key second, as in SaveConfigSetting,
                // so a missing CommonLogFileName setting yields DebugTraceFile.log, which is then
                // cached.
                return commonLogFileName ??= ConfigurationManager.AppSettings.GetValueOrDefault("DebugTraceFile.log", nameof(CommonLogFileName));
            }
            set
            {
                commonLogFileName = value;
            }
        }

        public string? CommonLoggingDirectory
        {
            get
            {
                return commonLoggingDirectory ??= GetAppDataSettings(DataFolderDefaults.GetCommonLoggingDirectory);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    commonLoggingDirectory = value;
                }
            }

        }

        /// <summary>
        /// Not cached: each read resolves the folder of the entry assembly, or of the calling
        /// assembly when there is no entry assembly, as when managed code is hosted by an unmanaged
        /// process.
        /// </summary>
        public string? CurrentDirectory
        {
            get
            {
                return DirectoryUtil.GetDirectory(Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly());
            }
        }

        public string? InstallationDirectory
        {
            get
            {
                // The registry is read only on a non-cross-platform OS with UseWindowsRegistry on;
                // otherwise the installation directory is the running assembly's folder.
                if (!Environment.OSVersion.IsCrossPlatform() && UseWindowsRegistry)
                {
                    // To get InstallationDirectory, combine sybeRenMainDirectory with DirectoryUtil.FolderNames.SybeRen and the application folder
                    string? sybeRenMainDirectory = TorrerelRegistryKeys.GetSybeRenMainDirectory();
                    string strDirectory = DirectoryUtil.FolderNames[RaldeRenApplications.ServerManager];

                    // A missing registry entry gives null here rather than a fallback, unlike
                    // SybeRenMainDirectory, which falls back to the parent folder.
                    return sybeRenMainDirectory == null 
                        ? null 
                        : Path.Combine(sybeRenMainDirectory, DirectoryUtil.FolderNames.SybeRen, strDirectory);
                }
                else
                {
                    return this.CurrentDirectory; 
                }
            }
        }

        public bool IsAuthenticationServiceEnabled
        {
            get
            {
                // Defaults to false when EnableAuthentificationService is absent;
                // EnableAuthenticationService can overwrite the cached value later.
                return isAuthenticationServiceEnabled ??= ConfigurationManager.AppSettings.GetValueOrFalse("EnableAuthentificationService");
            }
            set
            {
                isAuthenticationServiceEnabled = value;
            }
        }

        public string? LicenseDirectory
        {
            get
            {
                return licenseDirectory ??= GetAppDataSettings(DataFolderDefaults.GetLicenseDirectory);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    licenseDirectory = value;
                }
            }
        }

        /// <summary>
        /// True if the server manager is running as service.
        /// </summary>
        public bool RunningAsService { get; set; }
        /// <summary>
        /// Runtime directory from app.config.
        /// </summary>
        public string? RuntimeDirectory
        {
            get
            {
                // The appSettings key is RuntimeDirectory, the property name, even though the
                // cache field is named differently; the default is the project server folder
                // relative to SybeRenMainDirectory.
                return runtimeDebugDirectory ??= GetAppSettings(AppFolderDefaults.GetProjectServerDirectory);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    runtimeDebugDirectory = value;
                }
            }
        }

        public string? OpcUaServerDirectory
        {
            get
            {
                return opcUaServerDirectory ??= GetAppSettings(AppFolderDefaults.GetOpcUaServerDirectory);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    opcUaServerDirectory = value;
                }
            }
        }

        public string? WebGatewayServerDirectory
        {
            get
            {
                return webGatewayServerDirectory ??= GetAppSettings(AppFolderDefaults.GetWebGatewayServerDirectory);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    webGatewayServerDirectory = value;
                }
            }
        }

        public string? WebServicesDirectory
        {
            get
            {
                return webServicesDirectory ??= GetAppSettings(AppFolderDefaults.GetWebServicesDirectory);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    webServicesDirectory = value;
                }
            }
        }


        public string? WebServerDirectory
        {
            get
            {
                return webServerDirectory ??= GetAppSettings(AppFolderDefaults.GetWebServerDirectory);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    webServerDirectory = value;
                }
            }
        }


        public string? ServerManagerUIDirectory
        {
            get
            {
                return serverManagerUIDirectory ??= GetAppSettings(AppFolderDefaults.GetServerManagerUIDirectory);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    serverManagerUIDirectory = value;
                }
            }

        }

        public bool UseWindowsRegistry
        {
            get
            {
                // The setter only records a preference: on a cross-platform OS this always returns
                // false, and when never set it defaults to true.
                return !Environment.OSVersion.IsCrossPlatform() && tryUseWindowsRegistry.GetValueOrDefault(true);
            }
            set
            {
                tryUseWindowsRegistry = value;
            }
        }

        #endregion

        private string GetAppValueSettings(string? defaultValue, [CallerMemberName] string? key = null)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue!;
        }

        /// <summary>
        /// The appSettings value for the calling property's name wins; otherwise the default
        /// function is applied to CommonDataDirectory, whose read may itself trigger that
        /// property's lookup and caching. A missing value with no default function gives null.
        /// </summary>
        private string? GetAppDataSettings(Func<string, string>? getDefaultValue, [CallerMemberName] string? key = null)
        {
            var value = ConfigurationManager.AppSettings[key];

            if (value == null && getDefaultValue == null)
            {
                return null;
            }

            // Example: with no LicenseDirectory key and CommonDataDirectory resolved to D:\Data,
            // the result is what DataFolderDefaults.GetLicenseDirectory builds from D:\Data.
            return value ?? getDefaultValue!(CommonDataDirectory);
        }

        /// <summary>
        /// Same lookup as GetAppDataSettings, but defaults are computed from SybeRenMainDirectory,
        /// which is recomputed on each call.
        /// </summary>
        private string? GetAppSettings(Func<string, string>? getDefaultValue, [CallerMemberName] string? key = null)
        {
            var value = ConfigurationManager.AppSettings[key];

            if (value == null && getDefaultValue == null)
            {
                return null;
            }

            // Defaults here are relative to SybeRenMainDirectory, which on Windows may come from
            // the registry.
            return value ?? getDefaultValue!(SybeRenMainDirectory);
        }

        public bool EventLogEnabled
        {
            get
            {
                // Equivalent to ??=: the combined setting is computed once, and the cached value
                // is returned afterwards.
                return eventLogEnabled ?? (eventLogEnabled = GetEventLogEnabledSettings()).Value;

                
            }
            set
            {
                eventLogEnabled = value;
            }
        }

        private static bool GetEventLogEnabledSettings()
        {
            // Both keys must be absent or true for the event log to be enabled; false in either
            // one disables it.
            return ConfigurationManager.AppSettings.GetValueOrTrue("systemd.EventLogEnabled") && ConfigurationManager.AppSettings.GetValueOrTrue("Service.EventLogEnabled");
        }

        public bool AutoLogEnabled
        {
            get
            {
                // Defaults to true when Service.AutoLogEnabled is missing; cached after the first
                // read.
                return autoLogEnabled ?? (autoLogEnabled = ConfigurationManager.AppSettings.GetValueOrTrue("Service.AutoLogEnabled")).Value;
            }
            set
            {
                autoLogEnabled = value;
            }
        }

        public ServerManagerSettings()
        {
        }

        public ConfigurationModifications SaveConfigSetting
        {
            get
            {
                // The shared setting is read once, defaulting to ConfigurationModifications.None;
                // a value assigned through the setter takes priority.
                if (configurationModifications == null)
                {
                    // check the shared config setting:
                    configurationModifications = ConfigurationManager.AppSettings.GetValueOrDefault<ConfigurationModifications>(ConfigurationModifications.None, "ServerManager.SaveConfigSetting");
                }
                return configurationModifications.Value;
            }
            set
            {
                configurationModifications = value;
            }
        }

        public string? SybeRenMainDirectory
        {
            get
            {
                // Unlike InstallationDirectory, this consults the registry on any
                // non-cross-platform OS without checking UseWindowsRegistry, and nothing is
                // cached, so every read queries again.
                if (!Environment.OSVersion.IsCrossPlatform())
                {
                    // To get SybeRenMainDirectory, make sure that ralderen 7 is installed:
                    string? sybeRenMainDirectory = TorrerelRegistryKeys.GetSybeRenMainDirectory();
                    if (!string.IsNullOrEmpty(sybeRenMainDirectory))
                    {
                        return sybeRenMainDirectory;
                    }
                }
                
                // Fallback is the parent of the current directory: an assembly in
                // C:\App\ServerManager gives C:\App. If that folder does not exist, the result is
                // an empty string, not null.
                var directory = new DirectoryInfo(Path.Combine(CurrentDirectory!, ".."));
                if (!directory.Exists)
                {
                    return string.Empty;
                }
                return directory.FullName;
            }
        }

        public IDictionary CreatePathProperties()
        {
            Hashtable hashtable = new Hashtable();
            // The OEM path entry is added only when the current directory is known; the main
            // directory entry is always added and may be an empty string.
            if (!string.IsNullOrEmpty(this.CurrentDirectory))
            {
                hashtable.Add(DirectoryUtil.SpecialFolder.SybeRenOemPath, this.CurrentDirectory);
            }
            hashtable.Add(DirectoryUtil.SpecialFolder.SybeRenMainDir, this.SybeRenMainDirectory);
            return hashtable;
        }

        public IDictionary CreateProjectPathProperties(string projectName, string runtimeVersion)
        {
            // Each call builds a fresh table, so changes a caller makes to the returned dictionary
            // do not carry over to later calls.
            IDictionary dictionary = this.CreatePathProperties();
            dictionary.Add(DirectoryUtil.SpecialFolder.ProjectName, projectName);
            dictionary.Add(DirectoryUtil.SpecialFolder.RuntimeVersion, runtimeVersion);
            return dictionary;
        }

        public void EnableAuthenticationService(bool isEnabled, bool force = false)
        {
            // Enabling always takes effect, and disabling only with force. Example: (false, false)
            // leaves an earlier true in place, while (false, true) stores false.
            if (!isEnabled && !force)
                return;

            isAuthenticationServiceEnabled = isEnabled;
        }

        /// <summary>
        /// Lazy iterator: each property is read only when the caller reaches its item, which may
        /// resolve and cache it then. Six entries always appear; the runtime debug directory
        /// follows only when RuntimeDirectory is non-empty.
        /// </summary>
        public IEnumerable<RemSpecialFolderValue> EnumEnvironmentDirectories()
        {
            yield return new RemSpecialFolderValue { SpecialFolder = DirectoryUtil.SpecialFolder.CertificateStoreDirectory, Value = this.CertificateStoreDirectory };
            yield return new RemSpecialFolderValue { SpecialFolder = DirectoryUtil.SpecialFolder.SybeRenMainDir, Value = this.SybeRenMainDirectory };
            yield return new RemSpecialFolderValue { SpecialFolder = DirectoryUtil.SpecialFolder.CommonDataDirectory, Value = this.CommonDataDirectory };
            yield return new RemSpecialFolderValue { SpecialFolder = DirectoryUtil.SpecialFolder.CommonLoggingDirectory, Value = this.CommonLoggingDirectory };
            // Here the OEM path key carries InstallationDirectory, while CreatePathProperties puts
            // CurrentDirectory under the same key.
            yield return new RemSpecialFolderValue { SpecialFolder = DirectoryUtil.SpecialFolder.SybeRenOemPath, Value = this.InstallationDirectory };
            yield return new RemSpecialFolderValue { SpecialFolder = DirectoryUtil.SpecialFolder.LicenseDirectory, Value = this.LicenseDirectory };

            if (!string.IsNullOrEmpty(RuntimeDirectory))
            {
                yield return new RemSpecialFolderValue { SpecialFolder = DirectoryUtil.SpecialFolder.RuntimeDebugDirectory, Value = this.RuntimeDirectory };
            }
        }

        public string? OemDeviceInfoAssembly
        {
            get
            {
                // With a null default, an absent setting leaves the cache null, so the lookup
                // repeats on every get until a value is found or assigned.
                return oemDeviceInfoAssembly ??= ConfigurationManager.AppSettings.GetValueOrDefault<string?>(null);
            }
            set
            {
                oemDeviceInfoAssembly = value;
            }
        }

        public string? OemUserAuthenticationAssembly
        {
            get
            {
                return oemUserAuthenticationAssembly ??= ConfigurationManager.AppSettings.GetValueOrDefault<string?>(null);
            }
            set
            {
                oemUserAuthenticationAssembly = value;
            }
        }

        public string? PowerFailPlugInAssembly
        {
            get
            {
                return powerFailPlugInAssembly ??= ConfigurationManager.AppSettings.GetValueOrDefault<string?>(null);
            }
            set
            {
                powerFailPlugInAssembly = value;
            }
        }

        public bool EnablePowerFailTriggerServer
        {
            get
            {
                // Defaults to false when no setting is present; cached once read.
                return enablePowerFailTriggerServer ??= ConfigurationManager.AppSettings.GetValueOrFalse();
            }
            set
            {
                enablePowerFailTriggerServer = value;
            }
        }

        public bool? Autostart { get; set; }

        public bool? StartWebGateway { get; set; }

        public bool? StartOpcUaServer { get; set; }

        public bool Verbose { get; set; }

        public bool DisableSystemTray { get; set; }

        public bool HandlePowerFail { get; set; }

        public bool? StartWebServices { get; set; }

        public int MaxProcessStartAttempts
        {
            get
            {
                // Defaults to 3. Only the setter filters values: zero or negative assignments are
                // ignored and the previous value stays.
                return maxProcessStartAttempts ??= ConfigurationManager.AppSettings.GetValueOrDefault(3);
            }
            set
            {
                if (value <= 0)
                    return;
                maxProcessStartAttempts = value;
            }
        }

        public string GetServerManagerConfigurationFilePath()
        {
            // Cached on the first call, so a later change to CommonDataDirectory does not alter
            // it. Example: D:\Data gives D:\Data\ServerManager.config.xaml.
            return filePath ??= Path.Combine(CommonDataDirectory, FileName);
        }

        public string GetProjectRegistrationFilePath()
        {
            return projectRegistrationFilePath ??= Path.Combine(CommonDataDirectory, FileNameProjectRegistration);
        }

        public string GetWebHostConfigurationsFilePath()
        {
            return webHostConfigurationsFilePath ??= Path.Combine(CommonDataDirectory, FileNameWebHostConfigurations);
        }

        public bool WaitForAutostartRunning
        {
            get
            {
                return waitForAutostartRunning ??= ConfigurationManager.AppSettings.GetValueOrFalse();
            }
            set
            {
                waitForAutostartRunning = value;
            }
        }

        /// <summary>
        /// Gets the registry observer delay, configured in milliseconds.
        /// </summary>
        public TimeSpan RegistryObserverDelayTimeSpan
        {
            get
            {
                // Read on every get, not cached; defaults to 100, giving a 100 ms delay when
                // unset.
                return TimeSpan.FromMilliseconds(ConfigurationManager.AppSettings.GetValueOrDefault(100));
            }
        }

        /// <summary>
        /// Created once per settings instance.
        /// </summary>
        public Communication Communication { get; } = new();

        public string GetDeviceId()
        {
            // Delegates to DeviceIdFactory; nothing is cached here.
            return DeviceIdFactory.GetDeviceId();
        }

        public ProcessManagerFactory ProcessManagerFactory { get; } = new();
    }
}
