/*
 * Loads, merges and saves the server manager configuration. Loading starts from a default that is
 * cached in a static field on the first call; the default comes from ServerManager.config.xaml in
 * the settings' current directory, or from code if that file is absent or fails to load. If a user
 * file exists, it is read and then overlaid with sections of the default according to the
 * settings' Deny flags, and web host configurations are read from a separate file. Once the cache
 * exists, every new instance copies its scalar options from it. Saving copies into a fresh
 * instance only the sections that the flags permit and writes that instance as XAML.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using RaldeRen.Extensions;
using RaldeRen.Runtime.Shared;
using RaldeRen.WebHosting;
using RaldeRen.Xaml;

namespace RaldeRen.RuntimeManagement
{
    public class ServerManagerConfiguration
    {
        /// <summary>
        /// Assigned only by GetDefaultConfiguration, and only while it is null. The constructor
        /// also reads it, so instances built before it is assigned get the hard-coded values
        /// instead.
        /// </summary>
        private static ServerManagerConfiguration staticDefaultConfig;

        private ServerManagerSettings settings;

        public bool IsLicenseFileEnabled { get; set; } = true;

        /// <summary>
        /// If the user file exists but fails to load, the private overload returns null and
        /// CopyFromDefault then returns the default copy. A broken file therefore falls back to the
        /// defaults instead of making this call fail.
        /// </summary>
        public static ServerManagerConfiguration CreateFromFile(ServerManagerSettings settings)
        {
            var serverManagerConfig = GetDefaultConfiguration(settings);

            string fileName = settings.GetServerManagerConfigurationFilePath();
            // When a user file is loaded, CopyFromDefault takes RegisteredProjects from the
            // default and overwrites every section whose Deny flag is set, so the user file cannot
            // override those sections.
            var config = File.Exists(fileName)
                ? CreateFromFile(fileName, settings).CopyFromDefault(serverManagerConfig, settings)
                : serverManagerConfig;

            // A failure while reading the web host file is only printed to the console. A null
            // load result also leaves the configuration with the collection it already had.
            try
            {
                string webHostConfigFileName = settings.GetWebHostConfigurationsFilePath();
                if (File.Exists(webHostConfigFileName))
                {
                    config.WebHostConfigs =
                        XamlObjectService.Load<WebHostConfigCollection>(webHostConfigFileName)
                        ?? config.WebHostConfigs;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed loading web host configuration: " + ex.Message);
            }

            return config;
        }

        /// <summary>
        /// Returns null, after printing the message, when the load produces no object or any
        /// exception occurs, and callers treat null as meaning the defaults should be used. Missing
        /// or empty search directory and project type lists are filled with the built-in defaults.
        /// </summary>
        private static ServerManagerConfiguration CreateFromFile(string configFilePath, ServerManagerSettings settings)
        {
            try
            {
                var config = XamlObjectService.Load<ServerManagerConfiguration>(configFilePath);
                if (config == null)
                    return null;

                // An object built through the parameterless constructor has null settings. This
                // call gives the settings to the object, its TCP endpoint and every loaded search
                // directory.
                config.SetSettings(settings);

                if (config.ProjectsSearchDirectories.IsNullOrEmpty())
                {
                    config.ProjectsSearchDirectories = ProjectsSearchDirectoryCollection.GetDefault(settings);
                }

                if (config.ProjectTypeConfigurations.IsNullOrEmpty())
                {
                    config.ProjectTypeConfigurations = ProjectTypeConfigurationCollection.Default;
                }

                return config;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed loading project registration from '" + configFilePath + "': " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Each call returns a new instance whose two collections are fresh copies of the cached
        /// ones, so callers can change them without altering the cache. RegisteredProjects,
        /// however, is the same collection object that the cache holds.
        /// </summary>
        private static ServerManagerConfiguration GetDefaultConfiguration(ServerManagerSettings settings)
        {
            if (staticDefaultConfig == null)
            {
                string fileName = Path.Combine(settings.CurrentDirectory, "ServerManager.config.xaml");
                if (File.Exists(fileName))
                {
                    staticDefaultConfig = CreateFromFile(fileName, settings);
                }

                // Either the file was missing or CreateFromFile returned null, so the cache is
                // built in code. After this block the cache is never null.
                if (staticDefaultConfig == null)
                {
                    staticDefaultConfig = new ServerManagerConfiguration(settings)
                    {
                        ProjectsSearchDirectories = ProjectsSearchDirectoryCollection.GetDefault(settings),
                        ProjectTypeConfigurations = ProjectTypeConfigurationCollection.Default,
                    };
                }
            }

            return new ServerManagerConfiguration(settings)
            {
                ProjectsSearchDirectories =
                    new ProjectsSearchDirectoryCollection(staticDefaultConfig.ProjectsSearchDirectories),
                ProjectTypeConfigurations =
                    new ProjectTypeConfigurationCollection(staticDefaultConfig.ProjectTypeConfigurations),
                RegisteredProjects =
                    staticDefaultConfig.RegisteredProjects,
            };
        }

        /// <summary>
        /// With error set to true, any direct call in source code fails to compile, while
        /// reflection can still invoke the constructor. The constructor passes null settings
        /// throughout.
        /// </summary>
        [Obsolete("This constructor is implemented only for the deserializer.", error: true)]
        public ServerManagerConfiguration()
            : this(new TcpCommunicationConfig((ServerManagerSettings)null), settings: null)
        {
        }

        public ServerManagerConfiguration(ServerManagerSettings settings)
            : this(new TcpCommunicationConfig(settings), settings)
        {
        }

        /// <summary>
        /// A null communicationConfig is replaced by one built from the settings. Collections start
        /// empty. Scalar options take the hard-coded values until the static default exists and
        /// copy from it afterwards; for example, ProjectAutostartDelayTime starts as 10 and
        /// ShutdownProjectServerTimeout as two minutes.
        /// </summary>
        public ServerManagerConfiguration(TcpCommunicationConfig communicationConfig, ServerManagerSettings settings)
        {
            this.settings = settings;
            RegisteredProjects = new ProjectRegistrationCollection();
            WebHostConfigs = new WebHostConfigCollection();
            ProjectsSearchDirectories = new ProjectsSearchDirectoryCollection();
            ProjectTypeConfigurations = new ProjectTypeConfigurationCollection();
            TcpEndpointConfig = communicationConfig ?? new TcpCommunicationConfig(settings);

            if (staticDefaultConfig == null)
            {
                MenueConfig = MenueConfigurations.Default;
                ProjectAutostartEnabled = false;
                SystemTrayEnabled = true;
                ProjectAutostartDelayTime = 10;
                RunInActiveUserSession = true;
                WebGatewayWebSocketPort = 2016;
                WebGatewayCommunicationTimeout = 15;
                ShutdownProjectServerTimeout = TimeSpan.FromMinutes(2);
                WatchProjectsSearchDirectories = false;
            }
            else
            {
                MenueConfig = staticDefaultConfig.MenueConfig;
                ProjectAutostartEnabled = staticDefaultConfig.ProjectAutostartEnabled;
                SystemTrayEnabled = staticDefaultConfig.SystemTrayEnabled;
                ProjectAutostartDelayTime = staticDefaultConfig.ProjectAutostartDelayTime;
                RunInActiveUserSession = staticDefaultConfig.RunInActiveUserSession;
                WebGatewayWebSocketPort = staticDefaultConfig.WebGatewayWebSocketPort;
                WebGatewayCommunicationTimeout = staticDefaultConfig.WebGatewayCommunicationTimeout;
                ShutdownProjectServerTimeout = staticDefaultConfig.ShutdownProjectServerTimeout;
                WatchProjectsSearchDirectories = staticDefaultConfig.WatchProjectsSearchDirectories;
                // These four flags have no counterpart in the hard-coded branch, so they stay
                // false until the cache exists.
                IsWebGatewayEnabled = staticDefaultConfig.IsWebGatewayEnabled;
                IsOpcUaServerEnabled = staticDefaultConfig.IsOpcUaServerEnabled;
                IsDeviceDiscoveryEnabled = staticDefaultConfig.IsDeviceDiscoveryEnabled;
                IsWebServiceEnabled = staticDefaultConfig.IsWebServiceEnabled;
            }
        }

        /// <summary>
        /// The target file path is passed to the trace helper, and the callback writes to its
        /// fileName argument. The saved object starts from the defaults, and CopyToSave copies from
        /// this instance only the sections whose Deny flag is clear. Denied sections are therefore
        /// written with their default or empty values.
        /// </summary>
        public void Save()
        {
            ServerProjectManager.TraceSource.TraceSaving(
                "Server Manager", settings.GetServerManagerConfigurationFilePath(), fileName =>
                {
                    // Makes sure the common data directory exists before the file is written.
                    Directory.CreateDirectory(settings.CommonDataDirectory);

                    var toSave = new ServerManagerConfiguration(settings).CopyToSave(this, settings);
                    XamlObjectService.Save(fileName, toSave);
                });
        }

        public ProjectsSearchDirectoryCollection ProjectsSearchDirectories { get; set; }

        public ProjectTypeConfigurationCollection ProjectTypeConfigurations { get; set; }

        /// <summary>
        /// Only code inside the assembly can assign this; CopyFromDefault and
        /// GetDefaultConfiguration do so.
        /// </summary>
        public ProjectRegistrationCollection RegisteredProjects { get; internal set; }

        /// <summary>
        /// Fixed at construction, after which only SetSettings updates it.
        /// </summary>
        public TcpCommunicationConfig TcpEndpointConfig { get; }

        public MenueConfigurations MenueConfig { get; set; }

        public bool ProjectAutostartEnabled { get; set; }

        public int ProjectAutostartDelayTime { get; set; }

        public bool SystemTrayEnabled { get; set; }

        public bool RunInActiveUserSession { get; set; }

        public bool RemoveInvalidProjectRegistrations { get; set; }

        public bool IsWebGatewayEnabled { get; set; }

        public bool IsOpcUaServerEnabled { get; set; }

        public bool IsWebServiceEnabled { get; set; }

        public bool WatchProjectsSearchDirectories { get; set; }

        public bool IsDeviceDiscoveryEnabled { get; set; }

        public bool? IsWebServerCacheEnabled { get; set; }

        public TimeSpan ShutdownProjectServerTimeout { get; set; }

        /// <summary>
        /// How long a project host waits for its runtime process to start.
        /// </summary>
        public TimeSpan StartProjectServerTimeout { get; set; } = TimeSpan.FromMinutes(1);

        public WebHostConfigCollection WebHostConfigs { get; set; }

        public int WebGatewayWebSocketPort { get; set; }

        public int WebGatewayCommunicationTimeout { get; set; }

        public bool IsDongleEnabled { get; set; }

        /// <summary>
        /// Each search directory gets its own path properties object built from the new settings.
        /// </summary>
        private void SetSettings(ServerManagerSettings value)
        {
            settings = value;
            TcpEndpointConfig.SetSettings(value);

            foreach (var directory in ProjectsSearchDirectories)
            {
                directory.SetPathProperties(value.CreatePathProperties());
            }
        }
    }
}
