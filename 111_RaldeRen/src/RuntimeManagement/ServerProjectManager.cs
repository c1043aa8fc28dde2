/*
 * Hosts the server manager: it holds the runtime configuration, publishes its services as stubs
 * over a channel manager, and starts and stops the registered project hosts. The expected call
 * order is constructor, Create, Initialize, then RunAutostartProjects and AutostartFinished, and
 * Exit last. Create builds the configuration, the channel manager with its local endpoint and the
 * stub list. Initialize fills ServerProjectHosts from the registrations, connects the in-process
 * client, whose Connected handler initializes every stub, and only then opens the TCP, SSL and
 * named-pipe endpoints. Client calls run through TryGetProjectHostAsync and LoadServerProjectAsync
 * under loadProjectLock. Configuration access is serialized by configurationLock, and status
 * changes reach listeners through FireServerProjectChanged.
 */
namespace RaldeRen.RuntimeManagement
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Configuration;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;
    using System.Threading.Tasks;
    using RaldeRen.Async;
    using RaldeRen.Communication;
    using RaldeRen.Communication.Authorization;
    using RaldeRen.Communication.NetCommand;
    using RaldeRen.Communication.NetCommands.Builder;
    using RaldeRen.Communication.TransportChannels.Local;
    using RaldeRen.Communication.TransportChannels.NamedPipes;
    using RaldeRen.Communication.TransportChannels.Tcp;
    using RaldeRen.Diagnostics;
    using RaldeRen.Extensions;
    using RaldeRen.LicenseManagement;
    using RaldeRen.ProcessManagement;
    using RaldeRen.ProjectDeployment;
    using RaldeRen.ProjectFileModel;
    using RaldeRen.Resources;
    using RaldeRen.Runtime;
    using RaldeRen.Runtime.Security;
    using RaldeRen.Runtime.Shared;
    using RaldeRen.WebGateway;
    using RaldeRen.WebHosting;

    /// <summary>
    /// Implements the Server Project Manager
    /// </summary>
    public sealed class ServerProjectManager
        : IServerProjectManager
        , IRuntimeServerManager
        , IServerConfiguration
        , IServerManagerConfiguration
        , INotifyConfigurationChange
        , IClientProjectManager
        , IProjectRegistrationCallbacks
    {
        /// <summary>
        /// Client identity passed to LoadServerProjectAsync by RunAutostartProjects, so projects
        /// started by autostart are recorded as started by a system client with an empty client id
        /// and a one-minute connection timeout.
        /// </summary>
        private static readonly RemClientInformation clientInfo = new RemClientInformation
        {
            AccessMode = RemClientAccessMode.System,
            ClientId = Guid.Empty,
            MachineName = Environment.MachineName,
            CurrentLcid = CultureInfo.CurrentUICulture.LCID,
            CurrentUser = "System",
            ProjectName = "ServerManager Service",
            ConnectionTimeOut = new TimeSpan(0, 1, 0),
        };

        /// <summary>
        /// The server manager trace source.
        /// </summary>
        public static ServerManagerTraceSource TraceSource = new ServerManagerTraceSource();
        /// <summary>
        /// Stubs published over the channel manager. Entries added before initialization are
        /// initialized together by the in-process client's Connected handler; entries added later
        /// are initialized by AddChannelServer at once. Exit calls Exit on them in insertion order.
        /// </summary>
        private readonly Collection<INetCommandClient> channelServers = new Collection<INetCommandClient>();
        private readonly DebugTraceServer debugTraceServer;
        private readonly RaldeRen.Licensing.LicenseManager licenseManager;
        /// <summary>
        /// Set once in Create from the web server assembly search. It decides whether a web host
        /// service and its stub are created, and whether AddProjectHost accepts WebSite
        /// registrations.
        /// </summary>
        private bool webServerIsAvailable;
        /// <summary>
        /// Copied from the configuration in Create and only read afterwards: CreateRemoteEndpoints
        /// uses it to open listeners and GetTcpEndpointConfiguration reports it.
        /// </summary>
        private TcpCommunicationConfig tcpEndpointConfig;
        private WebHostService webHostService;
        /// <summary>
        /// Becomes true only inside the in-process client's Connected handler, after every stub has
        /// been initialized, and false again at the end of Exit. While true, Initialize returns at
        /// once and AddChannelServer initializes new stubs immediately.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Hosts to start automatically, fixed by Initialize. The array is empty when autostart is
        /// disabled, and it stays null if Initialize has not run, which the null-conditional in
        /// IsAnyProjectInAutostart allows for.
        /// </summary>
        private IProjectHost[] autoStartProjectHosts;
        /// <summary>
        /// Holds loadProjectLock from Initialize until RunAutostartProjects has gone through every
        /// autostart host. Until then, LoadProject and StartProject calls from clients wait on the
        /// lock instead of starting projects alongside autostart.
        /// </summary>
        private IDisposable projectLockToken;
        /// <summary>
        /// One completion source per autostart host, added only when
        /// Settings.WaitForAutostartRunning is set. FireServerProjectChanged resolves a source with
        /// a reported status, and AutostartFinished awaits all of them.
        /// </summary>
        private ConcurrentDictionary<IProjectHost, TaskCompletionSource<RemServerRuntimeStatus>> autostartProjectTaskCompletionSources = new ConcurrentDictionary<IProjectHost, TaskCompletionSource<RemServerRuntimeStatus>>();
        private RaldeRen.Communication.DeviceDiscoveryUdpEndpoint discoveryServer;
        private RaldeRen.Communication.Authorization.UserAuthenticationServer userAuthentificationServer;
        /// <summary>
        /// Serializes the is-it-already-running check and the start in LoadProject, StartProject
        /// and, through the held token, autostart. This keeps two callers from starting the same
        /// host twice.
        /// </summary>
        private AsyncLock loadProjectLock = new AsyncLock();
        /// <summary>
        /// Guards every read and write of the configuration field made through
        /// GetConfigurationValue(Async) and ModifyConfiguration(Async).
        /// </summary>
        private readonly AsyncLock configurationLock = new AsyncLock();
        private ServerManagerConfiguration configuration;
        /// <summary>
        /// Optional provider set by SetEnumOemDeviceInformationEntriesAsyncFunc. While it is null,
        /// GetOemDeviceInformationEntriesAsync returns an empty array.
        /// </summary>
        private Func<Task<IEnumerable<RemDeviceInformationEntry>>> enumOemDeviceInformationEntriesAsyncFunc;
        /// <summary>
        /// Optional factory set by SetCreateNewUserIdentityFunc and read on each call to
        /// CreateNewUserIdentity, so it can be set after Create has handed that method to the
        /// authentication server.
        /// </summary>
        private Func<IUserIdentity> createNewUserIdentityFunc;

        /// <summary>
        /// Runs once, before the first instance or static member is used, so the text resources are
        /// loaded before any trace or message needs them.
        /// </summary>
        static ServerProjectManager()
        {
            ResourceLoader.LoadFromResource("Texts_en-en");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerProjectManager"/> class.
        /// </summary>
        /// <param name="settings"> The settings. </param>
        /// <param name="callback"> The call back for debug trace service. </param>
        public ServerProjectManager(ServerManagerSettings settings, INotifyDebugTraceCallback callback)
        {
            this.Settings = settings;
            // The license manager is given this instance, and FireServerProjectChanged later
            // reports unloaded hosts to it.
            this.licenseManager = new Licensing.LicenseManager(this);
            this.debugTraceServer = new DebugTraceServer(this.Settings, callback);
            // Installs a process-wide debug trace target that forwards to this manager's trace
            // server, so DebugTrace calls anywhere in the process from here on reach it.
            DebugTrace.Initialize(new RuntimeManagementDebugTrace(this.debugTraceServer));
            DebugTrace.AddTraceModule(new RaldeRen.Communication.NetCommand.NetCommandsTraceGroupsConfig());
        }

        /// <summary>
        /// Creates the configuration, the channel manager and the channel servers.
        /// </summary>
        /// <param name="config"> The configuration to use, or null to read it from file. </param>
        public void Create(ServerManagerConfiguration config = null)
        {
            // An explicit config skips file reading. If reading the file throws, the manager keeps
            // running on a fresh configuration with only the default search directories, and the
            // exception is traced instead of rethrown.
            try
            {
                this.configuration = config ?? ServerManagerConfiguration.CreateFromFile(this.Settings);
            }
            catch (Exception exception)
            {
                this.configuration = new ServerManagerConfiguration(this.Settings)
                {
                    ProjectsSearchDirectories = ProjectsSearchDirectoryCollection.GetDefault(this.Settings),
                };
                DebugTrace.Write(TraceModuleName, exception);
            }

            // The registration service receives this instance as its
            // IProjectRegistrationCallbacks, so added, changed and removed registrations come back
            // through OnRegistrationAdded, OnRegistrationChanged and OnRegistrationRemoved.
            this.ProjectRegistrationService = new ProjectRegistrationService(this.Settings, this.configuration, this);
            this.tcpEndpointConfig = this.configuration.TcpEndpointConfig;
            if (this.configuration.IsDeviceDiscoveryEnabled)
            {
                // Device discovery is bound to the configured TCP port. It only starts listening
                // in Initialize.
                this.discoveryServer = new RaldeRen.Communication.DeviceDiscoveryUdpEndpoint(this.configuration.TcpEndpointConfig.Port);
            }

            if (this.Settings.IsAuthenticationServiceEnabled)
            {
                // The method group is passed here rather than the current factory, so a factory
                // set later through SetCreateNewUserIdentityFunc still takes effect.
                this.userAuthentificationServer = new RaldeRen.Communication.Authorization.UserAuthenticationServer(this.CreateNewUserIdentity, this.Settings);
            }

            // A missing assembly (a null search result) counts as unavailable, the same as a file
            // that does not exist.
            this.webServerIsAvailable = WebServerProcessManager.SearchForAssembly(this.Settings)?.Exists ?? false;
            this.ChannelManager = new ChannelManagerHost(new RaldeRen.Communication.ChannelManager(this.userAuthentificationServer));

            DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, "Creating channel manager local endpoint.");
            // Only the in-process endpoint is added here. The network endpoints come later, from
            // CreateRemoteEndpoints at the end of Initialize.
            this.ChannelManager.AddTransportChannelEndpoint(new ChannelManagerTransportLocalEndpoint());

            // The authentication and authorization stubs exist only when the authentication
            // service is enabled. Otherwise the channel manager is built with a null
            // authentication server.
            if (this.userAuthentificationServer != null)
            {
                this.channelServers.Add(new UserAuthenticationStub(this.userAuthentificationServer));
                this.channelServers.Add(new ClientAuthorizationStub(this.userAuthentificationServer));
            }

            // From here on the stubs are only collected; none of them is initialized until the
            // in-process client connects in Initialize.
            this.channelServers.Add(new DebugTracerStub(this.debugTraceServer));
            this.channelServers.Add(new DebugTraceConfigurationStub(this.debugTraceServer));
            this.channelServers.Add(new RuntimeServerManagerStub(this));
            this.channelServers.Add(new ServerProjectManagerStub(this));
            this.channelServers.Add(StubBuilder.CreateStub<IClientProjectManager>(this));
            this.channelServers.Add(new ServerManagerConfigurationStub(this));
            this.channelServers.Add(new RuntimeRegistrationStub(this.ProjectRegistrationService));
            this.channelServers.Add(ProjectServerConfigurationFactory.CreateStub(this));
            this.channelServers.Add(StubBuilder.CreateStub<IProjectDeployment>(new ProjectDeployment(this)));
            this.channelServers.Add(StubBuilder.CreateStub<ILicenseManager>(this.licenseManager));
            this.channelServers.Add(StubBuilder.CreateStub<IProjectHostLicense>(this.licenseManager));

            // Without the web server assembly there is no web host service, so webHostService
            // stays null and Exit and Initialize skip it through null-conditionals.
            if (this.webServerIsAvailable)
            {
                this.webHostService = new WebHostService(this, this.configuration.WebHostConfigs);
                this.channelServers.Add(StubBuilder.CreateStub<IWebHostService>(this.webHostService));
            }

            // In-process client on the local transport with a fresh random id. It is only
            // connected in Initialize, and its Connected event triggers stub initialization.
            this.InProcChannelClient = new ChannelClient(
                new ChannelManagerTransportFactoryLocal(),
                Guid.NewGuid(),
                false,
                "ServerManager Service",
                false,
                this.userAuthentificationServer);
        }

        /// <summary>
        /// Gets the project registration.
        /// </summary>
        public IProjectRegistration ProjectRegistration => this.ProjectRegistrationService;

        /// <summary>
        /// Created in Create and null before it, so every member that uses it needs Create to have
        /// run.
        /// </summary>
        internal ProjectRegistrationService ProjectRegistrationService { get; private set; }

        internal ChannelClient InProcChannelClient { get; private set; }

        #region ' IProjectManager interface implementation '

        /// <summary>
        /// Occurs when an configuration value has changed.
        /// </summary>
        public event EventHandler<RemConfigurationChangedEventArgs> ConfigurationChanged;

        /// <summary>
        /// Occurs when server project setting or configuration has been changed.
        /// </summary>
        public event EventHandler<RemServerRuntimeProjectChangedEventArgs> ServerProjectChanged;

        /// <summary>
        /// Occurs when processes or services have to shutdown itself.
        /// </summary>
         public event EventHandler<EventArgs> ShutdownRequested;
        #endregion IProjectManager Members

        /// <summary>
        /// Fixed in the constructor and used for directories, feature switches and the deny flags
        /// that block configuration changes.
        /// </summary>
        public ServerManagerSettings Settings { get; }

        /// <summary>
        /// Needs Create, because it reads the configuration. Example: a certificate store directory
        /// of C:\certs and a file name of server.pfx give C:\certs\private\server.pfx.
        /// </summary>
        public string SslCertFilePath => Path.Combine(this.Settings.CertificateStoreDirectory, "private", this.configuration.TcpEndpointConfig.SslCertFileName);
        #region ' internal Members '

        /// <summary>
        /// Opens the network listeners. TCP is always opened, either on all interfaces or on
        /// loopback only. SSL is added when enabled and a certificate is found or generated. Named
        /// pipes are added only when enabled and not on a cross-platform OS.
        /// </summary>
        private void CreateRemoteEndpoints()
        {
            // Create cross plattform endpoints
            if (this.tcpEndpointConfig.TcpEnabled)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, "Creating channel manager tcp endpoint on port: {0}.", this.tcpEndpointConfig.Port);
                this.ChannelManager.AddTransportChannelEndpoint(new ChannelManagerTransportTcpEndpoint(this.tcpEndpointConfig.Port));
            }
            else
            {
                // With TCP disabled a listener still exists on the same port, but it is bound to
                // loopback, so only processes on this machine can reach it.
                DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, "Creating channel manager local tcp (loopback) endpoint on port: {0}.", this.tcpEndpointConfig.Port);
                this.ChannelManager.AddTransportChannelEndpoint(new ChannelManagerTransportTcpEndpoint(IPAddress.Loopback, this.tcpEndpointConfig.Port));
            }

            if (this.tcpEndpointConfig.SslEnabled)
            {
                X509Certificate cert;
                // A certificate file in the private store directory takes precedence. Otherwise a
                // self-signed certificate is generated on every start.
                if (File.Exists(this.SslCertFilePath))
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, "Creating channel manager certificate from file {0}.", this.SslCertFilePath);
                    cert = X509Certificate.CreateFromCertFile(this.SslCertFilePath);
                }
                else
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, "Creating self signed channel manager certificate.");
                    cert = CertificateFactory.GenerateSelfSignedCertificate("urn:TORREREL:SybeRen:ServerManager");
                }

                // When no certificate is available, the SSL endpoint is skipped and only an error
                // is traced; the TCP and named-pipe endpoints are still created.
                if (cert == null)
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Error, TraceModuleName, "Creating channel manager ssl endpoint on port: {0} failed. No certificate found.", this.tcpEndpointConfig.SslPort);
                }
                else
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, "Creating channel manager ssl endpoint on port: {0}", this.tcpEndpointConfig.SslPort);
                    this.ChannelManager.AddTransportChannelEndpoint(new ChannelManagerTransportSslEndpoint(this.tcpEndpointConfig.SslPort, cert, null));
                }
            }

            // Both conditions must hold: the setting enables pipes and the OS is not
            // cross-platform.
            if (this.Settings.Communication.NamedPipesEnabled && !Environment.OSVersion.IsCrossPlatform())
            {
                DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, "Creating channel manager named pipe endpoint.");
                this.ChannelManager.AddTransportChannelEndpoint(new ChannelManagerTransportNamedPipeEndpoint());
            }
        }

        #endregion ' internal Members '

        #region ' public properties '

        /// <summary>
        /// Gets the channel manager of the server project manager.
        /// </summary>
        public ChannelManagerHost ChannelManager { get; private set; }

        /// <summary>
        /// Gets or sets the project search paths.
        /// </summary>
        /// <value>The project search paths.</value>
        /// <returns>The project search paths.</returns>
        public RemProjectSearchPath[] ProjectSearchPaths
        {
            // Blocks the calling thread until the configuration lock is free, then maps each
            // search directory to its remote form. The setter discards the value; changes go
            // through SetProjectsSearchDirectoryConfiguration.
            get => this.GetConfigurationValueAsync((config) => config.ProjectsSearchDirectories.Select(itm => itm.ToRemProjectSearchPath()).ToArray()).WaitAndUnwrapException();
            set { }
        }
        /// <summary>
        /// Materializes the settings' environment directories. GetServerProtocolVersion uses them
        /// as the base special-folder values.
        /// </summary>
        public RemSpecialFolderValue[] GetEnvironmentDirectories()
            => this.Settings.EnumEnvironmentDirectories().ToArray();

        #endregion ' public properties '

        #region ' internal properties '

        /// <summary>
        /// Null until Initialize creates it. Lookups by runtime id or key are made on it by most
        /// public members.
        /// </summary>
        internal ServerProjectHostCollection ServerProjectHosts { get; private set; }

        /// <summary>
        /// Module name used in every DebugTrace call of this class.
        /// </summary>
        internal static string TraceModuleName => "Server Manager";

        #endregion ' internal properties '

        #region ' IServerManagerConfiguration '

        /// <summary>
        /// Gets or sets a value indicating whether power fail is enabled.
        /// </summary>
        /// <value>The power fail enabled.</value>
        public bool PowerfailEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether power fail has been triggered.
        /// </summary>
        /// <value>The power fail triggered.</value>
        public bool PowerfailTriggered { get; set; }

        /// <summary>
        /// Gets a value indicating whether project autostart enabled.
        /// </summary>
        [Obsolete("Use GetServerManagerConfigurationValueAsync")]
        public bool IsProjectAutostartEnabled => this.Settings.Autostart ?? this.configuration.ProjectAutostartEnabled;

        /// <summary>
        /// Gets a value indicating whether any project is in autostart.
        /// </summary>
        [Obsolete("Use GetServerManagerConfigurationValueAsync")]
        public bool IsAnyProjectInAutostart => this.IsProjectAutostartEnabled && (this.autoStartProjectHosts?.Length ?? 0) > 0;

        #endregion

        #region ' OEM Functionality '

        /// <summary>
        /// Errors never reach the caller. Without a provider, or when the provider throws, the
        /// result is an empty array and any exception is written to the trace source.
        /// </summary>
        public async Task<RemDeviceInformationEntry[]> GetOemDeviceInformationEntriesAsync()
        {
            if (this.enumOemDeviceInformationEntriesAsyncFunc is null)
            {
                return [];
            }

            try
            {
                // Waits for the provider's task and copies its result into an array.
                return (await this.enumOemDeviceInformationEntriesAsyncFunc()
                        .ConfigureAwait(false))
                    .ToArray();
            }
            catch (Exception exception)
            {
                TraceSource.Write(exception);

                return [];
            }
        }

        /// <summary>
        /// Replaces any earlier provider. Passing null turns the OEM entries off again.
        /// </summary>
        public void SetEnumOemDeviceInformationEntriesAsyncFunc(Func<Task<IEnumerable<RemDeviceInformationEntry>>> func)
            => this.enumOemDeviceInformationEntriesAsyncFunc = func;

        #endregion

        #region ' OEM Authentication '

        /// <summary>
        /// Replaces any earlier factory. Null makes CreateNewUserIdentity return null.
        /// </summary>
        public void SetCreateNewUserIdentityFunc(Func<IUserIdentity> func)
            => this.createNewUserIdentityFunc = func;
        
        public IUserIdentity CreateNewUserIdentity()
        {
            // Copying the field to a local means the null check and the call see the same
            // delegate, even if the factory is replaced or cleared between them.
            var func = this.createNewUserIdentityFunc;
            if (func is null)
            {
                return null;
            }

            return func();
        }
        
        #endregion

        #region ' IServerProjectManager '

        /// <summary>
        /// Builds a stub for the given implementation and registers it through AddChannelServer, so
        /// the same rules about initialization timing apply.
        /// </summary>
        public void AddNewServerStub<TItf>(TItf channelServer) 
            => this.AddChannelServer(StubBuilder.CreateStub(channelServer));

        /// <summary>
        /// Adds a channel server.
        /// </summary>
        /// <param name="channelServer">The channel server.</param>
        public void AddChannelServer(INetCommandClient channelServer)
        {
            // Before initialization the stub is only stored, and the Connected handler initializes
            // it with the rest. After initialization it is initialized here, because that handler
            // has already run.
            this.channelServers.Add(channelServer);
            if (this.isInitialized)
            {
                channelServer.Initialize(this.InProcChannelClient);
            }
        }
        
        #endregion ' IServerProjectManager '

        #region ' IServerRuntimeManager '

        /// <summary>
        /// Exits the AxRaldeRenServer manager.
        /// </summary>
        public void Exit()
        {
            // The license manager is disposed first and synchronously, before any host or stub
            // shuts down.
            this.licenseManager.DisposeAsync().GetAwaiter().GetResult();

            // Registrations and discovery stop before the hosts exit, and discoveryServer is
            // cleared so it is not disposed twice.
            this.ProjectRegistrationService.Dispose();
            this.discoveryServer?.Dispose();
            this.discoveryServer = null;
            // Guards against Exit being called before Initialize created the host collection.
            if (this.ServerProjectHosts != null)
            {
                foreach (var serverProjectHost in this.ServerProjectHosts.Values)
                {
                    serverProjectHost?.Exit();
                }
            }

            TraceSource.TraceInformation(RuntimeManagementTraceGroups.ShutDown, "Send IServerProjectManager.ShutdownRequested");
            // Listeners of ShutdownRequested are told to close, and the thread then pauses 250 ms
            // before the web hosts are exited.
            this.FireShutdownRequested();

            Thread.Sleep(250);

            TraceSource.TraceInformation(RuntimeManagementTraceGroups.ShutDown, "Exit all web server.");
            // Web hosts exit before the stubs and the channel manager, while the channel is still
            // available.
            this.webHostService?.ExitAsync().GetAwaiter().GetResult();

            // Stubs exit in the order they were added, so the authentication stubs, when present,
            // go first.
            foreach (var channelServer in this.channelServers)
            {
                TraceSource.TraceInformation(RuntimeManagementTraceGroups.ShutDown, "Exit " + channelServer?.GetType()?.Name + ".");
                channelServer?.Exit();
            }

            TraceSource.TraceInformation(RuntimeManagementTraceGroups.ShutDown, "Disconnect channel client.");
            // The in-process client disconnects before the channel manager stops, so it is not
            // left connected to a closed manager.
            this.InProcChannelClient?.Disconnect();

            TraceSource.TraceInformation(RuntimeManagementTraceGroups.ShutDown, "Stop channel manager and close all endpoints.");
            this.ChannelManager?.Stop();

            TraceSource.TraceInformation(RuntimeManagementTraceGroups.ShutDown, "Shutdown all project server.");
            // Runtime servers are shut down last and one at a time, each call waited for
            // synchronously.
            foreach (var serverProjectHost in this.ServerProjectHosts.Values)
            {
                try
                {
                    serverProjectHost?.ShutdownRuntimeServerAsync(true)?.GetAwaiter().GetResult();
                }
                catch (InvalidOperationException)
                {
                    // A registered project that was never started, or whose runtime has exited,
                    // has no runtime to shut down.
                }
            }

            // Clearing the flag lets a later Initialize run again instead of returning early.
            this.isInitialized = false;
            TraceSource.TraceInformation(RuntimeManagementTraceGroups.ShutDown, "Server Manager has exit.");
        }

        /// <summary>
        /// Starts from the settings' path properties and lays the caller's values over them: a
        /// special folder that is already present gets its value replaced, a new one is added. The
        /// formatter then expands the path against that set. A null list means only the settings'
        /// values are used.
        /// </summary>
        public string[] GetAbsolutePaths(string path, IEnumerable<RemSpecialFolderValue> specialFolderValues)
        {
            var folders = this.Settings.CreatePathProperties();
            if (specialFolderValues != null)
            {
                foreach (var remSpecialFolderValue in specialFolderValues)
                {
                    if (folders.Contains(remSpecialFolderValue.SpecialFolder))
                    {
                        folders[remSpecialFolderValue.SpecialFolder] = remSpecialFolderValue.Value;
                    }
                    else
                    {
                        folders.Add(remSpecialFolderValue.SpecialFolder, remSpecialFolderValue.Value);
                    }
                }
            }

            return DirectoryUtil.FormatPathWithSupportedVersions(folders, path);
        }

        /// <summary>
        /// Snapshot of directory settings and the service flag. It is built from Settings alone, so
        /// it needs neither lock nor Create.
        /// </summary>
        public RemServerManagerInfo GetInfo()
        {
            return new RemServerManagerInfo
                       {
                           CommonDataDirectory = this.Settings.CommonDataDirectory,
                           CurrentDirectory = this.Settings.CurrentDirectory,
                           InstallationDirectory = this.Settings.InstallationDirectory,
                           RunningAsService = this.Settings.RunningAsService,
                           SybeRenMainDirectory = this.Settings.SybeRenMainDirectory,
                       };
        }

        /// <summary>
        /// Copies only name and path of each search directory under the configuration lock and
        /// blocks until the copy is done.
        /// </summary>
        public RemProjectsSearchDirectoryConfiguration GetProjectsSearchDirectoryConfiguration() 
            => this.GetConfigurationValueAsync((config) => new RemProjectsSearchDirectoryConfiguration
            {
                ProjectsSearchDirectories = config.ProjectsSearchDirectories.Select(
                    psd => new RemProjectSearchPath
                    {
                        Name = psd.Name,
                        Path = psd.Path,
                    }).ToArray(),
            }).WaitAndUnwrapException();

        /// <summary>
        /// Copies the seven flags under the configuration lock, so a reader never sees a
        /// half-applied SetServerManagerConfiguration.
        /// </summary>
        public RemServerManagerConfiguration GetServerManagerConfiguration()
            => this.GetConfigurationValueAsync((config) => new RemServerManagerConfiguration
            {
                ProjectAutostartEnabled = config.ProjectAutostartEnabled,
                ProjectAutostartDelayTime = config.ProjectAutostartDelayTime,
                SystemTrayEnabled = config.SystemTrayEnabled,
                RunInActiveUserSession = config.RunInActiveUserSession,
                IsWebGatewayEnabled = config.IsWebGatewayEnabled,
                IsOpcUaServerEnabled = config.IsOpcUaServerEnabled,
                IsDeviceDiscoveryEnabled = config.IsDeviceDiscoveryEnabled
            }).WaitAndUnwrapException();

        /// <summary>
        /// Reads port and timeout together under the lock, so they always come from the same
        /// configuration state.
        /// </summary>
        public RemWebGatewayConfiguration GetWebGatewayConfiguration()
            => this.GetConfigurationValueAsync(
                (serverManagerConfiguration) => new RemWebGatewayConfiguration()
                                                    {
                                                        Port = serverManagerConfiguration.WebGatewayWebSocketPort,
                                                        CommunicationTimeout = serverManagerConfiguration.WebGatewayCommunicationTimeout,
                                                    }).WaitAndUnwrapException();

        public void SetWebGatewayConfiguration(RemWebGatewayConfiguration configuration)
        {
            // ModifyConfiguration saves and raises ConfigurationChanged only when the lambda
            // returns true.
            this.ModifyConfiguration<RemWebGatewayConfiguration>(
                config =>
                    {
                        // The comparison happens before assignment; afterwards both values would
                        // always match.
                        var hasChanged = config.WebGatewayWebSocketPort != configuration.Port || config.WebGatewayCommunicationTimeout != configuration.CommunicationTimeout;

                        config.WebGatewayWebSocketPort = configuration.Port;
                        config.WebGatewayCommunicationTimeout = configuration.CommunicationTimeout;

                        return hasChanged;
                    });

            // Raised whether or not anything changed. When the values did differ,
            // ModifyConfiguration has already raised the same event once.
            this.FireConfigurationChanged<RemWebGatewayConfiguration>();
        }

        public RemServerProjectInfo GetServerProjectInfo(Guid runtimeId)
        {
            // An unknown runtime id, or one of an unregistered host, yields null rather than an
            // exception.
            var item = this.ServerProjectHosts.GetItem(runtimeId);

            return item == null
                ? null
                : new RemServerProjectInfo
                      {
                          Client = item.InitialClient.GetValueOrDefault(),
                          Directory = item.AbsolutProjectDirectory,
                          ProjectName = item.ProjectName,
                          ProjectVersion = item.RuntimeVersion,
                      };
        }

        public RemServerRuntimeProject[] GetServerProjects()
        {
            // Snapshot in the remote form, taken from the host collection at the moment of the
            // call.
            return this.ServerProjectHosts.Values.Select(item => item.ToRemServerRuntimeProject()).ToArray();
        }

        /// <summary>
        /// Built from the copy taken in Create, so it reflects the endpoints actually opened and
        /// not later edits to the configuration.
        /// </summary>
        public RemTcpEndpointConfiguration GetTcpEndpointConfiguration()
            => new RemTcpEndpointConfiguration2
            {
            TcpEnabled = this.tcpEndpointConfig.TcpEnabled,
            Port = this.tcpEndpointConfig.Port,
            SslEnabled = this.tcpEndpointConfig.SslEnabled,
            SslPort = this.tcpEndpointConfig.SslPort,
            };

        public void Initialize()
        {
            // Repeated calls after a successful connect do nothing, because isInitialized is
            // already set.
            if (this.isInitialized)
            {
                return;
            }

            DebugTrace.WriteLine(DebugTraceLevel.Info, TraceModuleName, RuntimeManagementTraceGroups.ObjectGeneration, "Initialize Server Manager Instance");

            // Each project type configuration must name an existing search directory. A missing
            // name is taken from the defaults when they have it. Otherwise the type is dropped,
            // and the removals run after the loop, so the collection is not changed while it is
            // being enumerated.
            var invalidProjectTypeConfigurations = new List<ProjectTypeConfiguration>();
            var config = this.configuration;
            foreach (var projectTypeConfiguration in config.ProjectTypeConfigurations)
            {
                if (config.ProjectsSearchDirectories.Any(item => item.Name == projectTypeConfiguration.TargetPathName))
                {
                    continue;
                }

                var defaultSearchDir = ProjectsSearchDirectoryCollection.GetDefault(this.Settings)
                                           .FirstOrDefault(item => item.Name == projectTypeConfiguration.TargetPathName);
                // Example: a type targeting a path name that neither the configuration nor the
                // defaults contain is marked invalid and later removed.
                if (defaultSearchDir == null)
                {
                    invalidProjectTypeConfigurations.Add(projectTypeConfiguration);
                    continue;
                }

                DebugTrace.WriteLine(
                    DebugTraceLevel.Verbose,
                    TraceModuleName,
                    RuntimeManagementTraceGroups.Initialization,
                    $"Add missing path name '{projectTypeConfiguration.TargetPathName}' from default configuration.");
                // Two project types can share the same missing path name. The first adds the
                // default directory, and this check keeps the second from adding it again.
                if (config.ProjectsSearchDirectories.All(psd => psd.Name != defaultSearchDir.Name))
                {
                    config.ProjectsSearchDirectories.Add(defaultSearchDir);
                }
            }

            foreach (var projectTypeConfiguration in invalidProjectTypeConfigurations)
            {
                DebugTrace.WriteLine(
                    DebugTraceLevel.Info,
                    TraceModuleName,
                    RuntimeManagementTraceGroups.Initialization,
                    $"Removing project type configuration: '{projectTypeConfiguration.ProjectType}({projectTypeConfiguration.ProjectFileType}) UI:{projectTypeConfiguration.UserInterfaceType}'. Path name is not valid '{projectTypeConfiguration.TargetPathName}'.");
                config.ProjectTypeConfigurations.Remove(projectTypeConfiguration);
            }

            DebugTrace.WriteLine(
                DebugTraceLevel.Info,
                TraceModuleName,
                RuntimeManagementTraceGroups.Initialization,
                "Supported project type configuration:" + config.ProjectTypeConfigurations.ToOutput());

            // Registrations are loaded against the corrected configuration. Hosts are then created
            // with change events suppressed, so listeners get no event per host during startup.
            // The registrations are saved once afterwards.
            this.ProjectRegistrationService.Initialize(config);
            this.ServerProjectHosts = new ServerProjectHostCollection();

            foreach (var registration in this.ProjectRegistrationService.RegisteredProjects.Values)
            {
                this.AddProjectHost(registration, true);
            }

            this.ProjectRegistrationService.Save();

            // A Settings.Autostart value overrides the configured flag. Only hosts whose own
            // autostart is enabled are chosen.
            this.autoStartProjectHosts = this.IsProjectAutostartEnabled
                                             ? this.ServerProjectHosts.Values.Where(host => host.AutostartEnabled)
                                                   .ToArray()
                                             : Array.Empty<IProjectHost>();
            // The load lock is taken synchronously and kept in projectLockToken until
            // RunAutostartProjects releases it.
            if (this.IsAnyProjectInAutostart)
            {
                TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeManagementTraceGroups.Initialization, "Enter autostart project lock.");
                this.projectLockToken = this.loadProjectLock.Lock();
            }

            // Start the channel manager
            this.ChannelManager.Start();

            // Establish the in-proc connection
            this.InProcChannelClient.ClientDisconnected += (sender, args) =>
                {
                    // Detaches the disconnected client from every host. ToArray runs
                    // DetachInstance on all hosts before any event fires, and only hosts that
                    // report a change raise ServerProjectChanged.
                    foreach (var serverProjectHost in this.ServerProjectHosts.Values.Where(
                                 serverProjectHost => serverProjectHost.DetachInstance(args.Client.Id)).ToArray())
                    {
                        this.FireServerProjectChanged(serverProjectHost);
                    }
                };

            // Subscribed before ConnectAsync, so the connection this method opens triggers it.
            // Every stub is initialized with the in-process client before isInitialized becomes
            // true.
            this.InProcChannelClient.Connected += (sender, args) =>
                {
                    foreach (var channelServer in this.channelServers)
                    {
                        channelServer.Initialize(this.InProcChannelClient);
                    }

                    this.isInitialized = true;
                };

            // Blocks until the in-process connection is established.
            this.InProcChannelClient.ConnectAsync().GetAwaiter().GetResult();
            // The web host service gets the connected client only after the stubs have been wired
            // up.
            this.webHostService?.Initialize(this.InProcChannelClient);

            // Discovery listens with no cancellation token, and it stops only when Exit disposes
            // it.
            this.discoveryServer?.StartListen(CancellationToken.None);

            // Network endpoints open only after the in-process connection has been awaited. Any
            // failure above therefore leaves no remote listener open.
            this.CreateRemoteEndpoints();

            // License initialization comes last and is waited for synchronously.
            this.licenseManager.InitializeAsync().GetAwaiter().GetResult();
        }

        #endregion ' IServerRuntimeManager '

        /// <summary>
        /// The explicit interface form always throws, so callers must use the Task-returning
        /// LoadProject.
        /// </summary>
        IAsyncOperation<RemLoadProjectInformation> IServerProjectManager.LoadProject(RemClientInformation client, string version, string projectName)
            => throw new NotSupportedException("This method is no longer Supported in the Server Parte. Use Task result Operation");

        /// <summary>
        /// Refuses when the power-fail flag is set or the version is invalid. A four-part version
        /// is shortened to major.minor for the lookup, the protocol version is then checked against
        /// the runtime, and the host is started under the load lock unless it is already loaded or
        /// running.
        /// </summary>
        public async Task<RemLoadProjectInformation> LoadProject(RemClientInformation client, string version, string projectName)
        {
            using (TraceSource.GetTracker(RuntimeManagementTraceGroups.ServerManager | RuntimeManagementTraceGroups.FunctionCalls | RuntimeManagementTraceGroups.ApplicationExecution, string.Concat("LoadProject: ", projectName)))
            {
                if (this.PowerfailTriggered)
                {
                    return new RemLoadProjectInformation
                    {
                        ProjectVersion = version,
                        ProjectName = projectName,
                        Status = RemServerRuntimeStatus.ErrorPowerDown,
                        Success = RemStartServerSuccess.ManagerInitializationFailed,
                    };
                }

                // Version.TryParse needs at least two components. For example, "3" and "abc" both
                // fail here.
                if (!Version.TryParse(version, out var parsedVersion))
                {
                    return new RemLoadProjectInformation
                    {
                        ProjectVersion = version,
                        ProjectName = projectName,
                        Status = RemServerRuntimeStatus.ProjexctVersionNotSupported,
                        Success = RemStartServerSuccess.InvalidProjectVersion,
                    };
                }

                var checkVersion = parsedVersion.Build != -1;

                if (checkVersion)
                {
                    version = $"{parsedVersion.Major}.{parsedVersion.Minor}";
                }

                // Looks up only hosts with ProjectServer handling, under the name and possibly
                // shortened version.
                var (success, projectHost) = await this.TryGetProjectHostAsync(projectName, version, ProjectHostHandling.ProjectServer)
                                                 .ConfigureAwait(false);

                if (!success)
                { 
                    return new RemLoadProjectInformation
                    {
                        ProjectVersion = version,
                        ProjectName = projectName,
                        Status = RemServerRuntimeStatus.ProjectNotAvailable,
                        Success = RemStartServerSuccess.ProjectDirectoryNotAvailable,
                    };
                }

                // Compares the full version the client sent with the runtime's protocol version.
                // Version equality compares every component, so "3.2.1" does not equal 3.2.1.0. A
                // null protocol version skips the check.
                if (checkVersion && projectHost.Handling == ProjectHostHandling.ProjectServer)
                {
                    var resultVersion = this.GetServerProtocolVersion(projectHost.ProjectFileType, version);
                    if (resultVersion != null && parsedVersion != resultVersion)
                    {
                        return new RemLoadProjectInformation
                        {
                            ProjectVersion = version,
                            ProjectName = projectName,
                            Status = RemServerRuntimeStatus.ProjexctVersionNotSupported,
                            Success = RemStartServerSuccess.ProtocolVersionMismatch,
                        };
                    }
                }

                // Status stays null when the host is already loaded or running. In that case the
                // returned information describes the existing instance, and no new start is
                // attempted.
                RemServerRuntimeStatus? status = null;
                using (await this.loadProjectLock.LockAsync().ConfigureAwait(false))
                {
                    if (projectHost.IsLoadedOrRunning)
                    {
                        DebugTrace.WriteLine(DebugTraceLevel.Info, TraceModuleName, RuntimeManagementTraceGroups.ServerManager, "Instance already exists started by '{0}' at {1}", projectHost.InitialClientInfo, projectHost.StartTime);
                    }
                    else
                    {
                        status = await this.LoadServerProjectAsync(client, projectHost, false).ConfigureAwait(false);
                    }
                }

                return projectHost.ToRemLoadProjectInformation(status);
            }
        }

        /// <summary>
        /// Picks the server application and assembly name for the file type. It then locates that
        /// runtime for the requested runtime version, and reads the protocol version from a static
        /// property in the shared runtime assembly next to it.
        /// </summary>
        private Version GetServerProtocolVersion(ProjectFileType fileType, string runtimeVersion)
        {
            var vwApp = fileType == ProjectFileType.Mdb ? RaldeRenApplications.ProjectServerMdb : RaldeRenApplications.ProjectServer;
            var assemblyName = fileType == ProjectFileType.Mdb ? "SybeRen.Server.Mdb" : "SybeRen.Server";

            // Local iterator that yields the environment directories followed by one extra entry
            // binding the runtime-version special folder to the requested version. The runtime
            // search therefore resolves against that version.
            IEnumerable<RemSpecialFolderValue> ExtraSfValues()
            {
                foreach (var remSpecialFolderValue in this.GetEnvironmentDirectories())
                {
                    yield return remSpecialFolderValue;
                }

                yield return new(){ SpecialFolder = DirectoryUtil.SpecialFolder.RuntimeVersion, Value = runtimeVersion };
            }

            var serverInfo = DirectoryUtil.FirstOrDefaultRuntimeAssembly(ExtraSfValues(), new[] { vwApp }, new[] { assemblyName });
            // Returns null when no matching runtime directory is found, and LoadProject then skips
            // the protocol check.
            if (serverInfo?.Directory == null)
            {
                return null;
            }

            // On a failed parse, TryParse sets the out value to null, so an unreadable property
            // also gives null.
            Version.TryParse(
                (string)StaticReader.ReadStaticProperty(Path.Combine(serverInfo.Directory.FullName, "SybeRen.Runtime.Shared.dll"), "RaldeRen.ProtocolVersion", "Version"),
                out var resultVersion);

            return resultVersion;
        }

        /// <summary>
        /// Searches for a SingleApp host first and falls back to a ClientApp host. The version is
        /// used exactly as sent. Guid.Empty is returned when neither host exists.
        /// </summary>
        public Guid AttachSingleProject(RemClientInformation clientInformation, string projectDirectory)
        {
            var (success, projectHost) = this.TryGetProjectHostAsync(
                    clientInformation.ProjectName,
                    clientInformation.Version,
                    ProjectHostHandling.SingleApp)
                .GetAwaiter().GetResult();
            
            if (!success)
            {
                (success, projectHost) = this.TryGetProjectHostAsync(
                        clientInformation.ProjectName,
                        clientInformation.Version,
                        ProjectHostHandling.ClientApp)
                    .GetAwaiter().GetResult();
            }

            if (!success)
            {
                return Guid.Empty;
            }

            // ServerProjectChanged is raised only when AttachInstance reports that the client was
            // newly attached.
            if (projectHost.AttachInstance(clientInformation.ClientId))
            {
                this.FireServerProjectChanged(projectHost);
            }

            return projectHost.RuntimeId;
        }

        /// <summary>
        /// An unknown runtime id is ignored. For a known host, ServerProjectChanged is raised
        /// whatever DetachInstance returns.
        /// </summary>
        public void DetachSingleProject(Guid runtimeId, RemClientInformation clientInformation)
        {
            var serverProjectHost = this.ServerProjectHosts.GetItem(runtimeId);

            if (serverProjectHost != null)
            {
                serverProjectHost.DetachInstance(clientInformation.ClientId);
                this.FireServerProjectChanged(serverProjectHost);
            }
        }

        # region ' project start and stop '

        /// <summary>
        /// Creates the host type that matches the registration's handling and adds it to the
        /// collection. It returns false for a registration without a project file, an unsupported
        /// handling, or an exception, which goes to HandleProjectConfigurationException.
        /// </summary>
        private bool AddProjectHost(RegisteredProjectSettings registration, bool skipChangeEvents = false)
        {
            if (!registration.HasProjectFile)
            {
                return false;
            }

            try
            {
                IProjectHost host;
                switch (registration.HostHandling)
                {
                    case ProjectHostHandling.ProjectServer:
                        this.ServerProjectHosts.Add(host = new ServerProjectHost(this, registration));
                        break;
                    case ProjectHostHandling.SingleApp:
                        // A SingleApp host may also bring in an associated server host, and
                        // UpdateRunSingleAsClientServer adds that one too.
                        var singeProjectHost = new SingleProjectHost(this, registration);
                        this.ServerProjectHosts.Add(host = singeProjectHost);
                        this.UpdateRunSingleAsClientServer(singeProjectHost, skipChangeEvents);
                        break;
                    case ProjectHostHandling.ClientApp:
                        this.ServerProjectHosts.Add(host = new ClientProjectHost(this, registration));
                        break;
                    // Without an available web server, WebSite registrations fall through to the
                    // default branch and no host is created.
                    case ProjectHostHandling.WebSite when this.webServerIsAvailable:
                        this.ServerProjectHosts.Add(host = new WebProjectHost(this, registration));
                        break;
                    case ProjectHostHandling.WebApp:
                        // Each WebApp host gets its own port, chosen against the ports of the
                        // WebApp hosts already in the collection.
                        var port =
                            this.GetNextUnusedPort(
                                this.ServerProjectHosts.Where(ph => ph.Value.Handling == ProjectHostHandling.WebApp)
                                    .Select(ph => ph.Value.Configuration));
                        this.ServerProjectHosts.Add(host = new WebAppProjectHost(this, registration, port));
                        break;
                    default:
                        return false;
                }

                // Initialize passes true, so startup produces no per-host events. Registrations
                // added later do raise them.
                if (!skipChangeEvents)
                {
                    this.FireServerProjectChanged(host);
                }

                return true;
            }
            catch (Exception exc)
            {
                HandleProjectConfigurationException(exc, registration);
            }

            return false;
        }

        /// <summary>
        /// Scans ports 50000 through 59999 and returns the first one that is neither a registered
        /// web app's HttpPort (values of zero or less are ignored) nor an active TCP listener.
        /// Example: with 50000 and 50001 used by web apps and 50002 listening, the result is 50003.
        /// When every port is taken, 50000 is returned after tracing.
        /// </summary>
        private int GetNextUnusedPort(IEnumerable<RegisteredProjectSettings> currentWebApps)
        {
            var webAppPorts = new HashSet<int>(currentWebApps.Select(ph => ph.HttpPort).Where(port => port > 0));
            var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            var activeTcpListeners = ipGlobalProperties.GetActiveTcpListeners();
            for (var port = 50000; port < 60000; port++)
            {
                if (!webAppPorts.Contains(port) && !activeTcpListeners.Any(endPoint => endPoint.Port == port))
                {
                    return port;
                }
            }

            TraceSource.TraceInformation(RuntimeManagementTraceGroups.ProjectConfiguration, $"No unused port available in the range {50000} - {60000}.");
            return 50000;
        }

        /// <summary>
        /// The full exception is always traced at Info level. A message chosen by exception type is
        /// then written: an unidentified handling, a missing project, invalid data, an invalid
        /// project file, or the plain message for any other type.
        /// </summary>
        internal static void HandleProjectConfigurationException(Exception exception, RegisteredProjectSettings registration)
        {
            TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeManagementTraceGroups.ExceptionCallStack, exception.ToString());

            switch (exception)
            {
                case NotSupportedException _:
                    TraceSource.TraceInformation(RuntimeManagementTraceGroups.ProjectConfiguration, $"Cannot identify host handling of project {registration.ProjectName}({registration.RuntimeVersion}) - {registration.ProjectType} ");
                    break;
                case FileNotFoundException _:
                    TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeManagementTraceGroups.ProjectConfiguration, "Project '{0}' in directory '{1}' does not exist!", registration.ProjectName, registration.ProjectDirectory);
                    break;
                case InvalidDataException invalidDataException:
                    TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeManagementTraceGroups.ProjectConfiguration, invalidDataException.Message);
                    break;
                case ArgumentNullException _:
                    TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeManagementTraceGroups.ProjectConfiguration, "Invalid project file '{0}' in directory '{1}'!", registration.ProjectName, registration.ProjectDirectory);
                    break;
                default:
                    TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeManagementTraceGroups.ProjectConfiguration, exception.Message);
                    break;
            }
        }

        /// <summary>
        /// Starts the autostart hosts one after another, each load awaited before the next begins.
        /// The status returned by each load is pushed with zero clients. Afterwards the lock taken
        /// in Initialize is released; when no lock was taken, the Dispose call is skipped.
        /// </summary>
        public async Task RunAutostartProjects()
        {
            if (this.IsAnyProjectInAutostart)
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeManagementTraceGroups.Initialization, $"Running Project Autostart on {this.autoStartProjectHosts.Length} Project(s).");
                foreach (var projectHost in this.autoStartProjectHosts)
                {
                    // The completion source is registered before the load, so status changes
                    // raised during the start can already resolve it.
                    if (this.Settings.WaitForAutostartRunning)
                    {
                        this.autostartProjectTaskCompletionSources.TryAdd(projectHost, new TaskCompletionSource<RemServerRuntimeStatus>());
                    }

                    var status = await this.LoadServerProjectAsync(clientInfo, projectHost, true).ConfigureAwait(false);
                    this.ChangeServerProjectStatus(projectHost, new RemServerProjectStatus { Clients = 0, Status = status });
                }
            }

            // Clearing the token after disposing it means a second call does not dispose it again.
            this.projectLockToken?.Dispose();
            this.projectLockToken = null;

            TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeManagementTraceGroups.Initialization, "Leave Autostart Project Lock.");
        }

        /// <summary>
        /// Returns at once when no completion source was registered, because waiting was not
        /// requested or RunAutostartProjects has not yet added any. Otherwise it waits until every
        /// autostart host has reported a status through FireServerProjectChanged.
        /// </summary>
        public async Task AutostartFinished()
        {
            if (this.autostartProjectTaskCompletionSources.IsEmpty)
            {
                return;
            }

            TraceSource.TraceInformation(RuntimeManagementTraceGroups.Initialization, "Waiting for running autostart project(s) '" + this.autoStartProjectHosts.ArrayToString(", ", ph => ph.ProjectKey) + "'.");
            await Task.WhenAll(this.autostartProjectTaskCompletionSources.Values.Select(tcs => tcs.Task)).ConfigureAwait(false);
            TraceSource.TraceInformation(RuntimeManagementTraceGroups.Initialization, "Autostart project(s) '" + this.autoStartProjectHosts.ArrayToString(", ", ph => ph.ProjectKey) + "' are running.");
        }
        # endregion '  project start and stop '

        #region ' IServerManagerConfiguration '

        /// <summary>
        /// Does nothing when the settings deny changes to search directories. Otherwise it replaces
        /// the whole collection, and the lambda always reports a change, so the configuration is
        /// saved and the event raised. The registration service is then told the old and new
        /// directories, outside the configuration lock.
        /// </summary>
        public void SetProjectsSearchDirectoryConfiguration(RemProjectsSearchDirectoryConfiguration configuration)
        {
            if (this.Settings.SaveConfigSetting.HasFlag(ConfigurationModifications.DenyProjectsSearchDirectories))
            {
                return;
            }

            ProjectsSearchDirectoryCollection previousSearchDirectories = null;
            ProjectsSearchDirectoryCollection currentSearchDirectories = null;
            if (this.ModifyConfiguration<ProjectsSearchDirectory[]>(
                    config =>
                    {
                        previousSearchDirectories = config.ProjectsSearchDirectories;
                        currentSearchDirectories = new ProjectsSearchDirectoryCollection(
                            configuration.ProjectsSearchDirectories.Select(
                                rempsd => new ProjectsSearchDirectory(this.Settings.CreatePathProperties())
                                              {
                                                  Name = rempsd.Name,
                                                  Path = rempsd.Path,
                                              }));

                        config.ProjectsSearchDirectories = currentSearchDirectories;

                        return true;
                    }))
            {
                this.ProjectRegistrationService.UpdateProjectsDefaultDirectories(currentSearchDirectories, previousSearchDirectories);
            }
        }

        /// <summary>
        /// An unknown runtime id gives a null host, and ChangeServerProjectStatus ignores a null
        /// host, so nothing happens.
        /// </summary>
        public void SetProjectStatus(Guid runtimeId, RemServerProjectStatus status)
        {
            using (TraceSource.GetTracker(RuntimeManagementTraceGroups.ServerManager | RuntimeManagementTraceGroups.FunctionCalls, "SetProjectStatus: " + runtimeId + " - " + status))
            {
                var serverProjectHost = this.ServerProjectHosts.GetItem(runtimeId);
                this.ChangeServerProjectStatus(serverProjectHost, status);
            }
        }

        /// <summary>
        /// Unknown runtime ids are ignored. For a known host the handling is changed and listeners
        /// are told.
        /// </summary>
        public void SetRuntimeHandling(Guid runtimeId, RemServerManagerRuntimeHandling runtimeHandling)
        {
            using (TraceSource.GetTracker(RuntimeManagementTraceGroups.ServerManager | RuntimeManagementTraceGroups.FunctionCalls, "SetRuntimeHandling: " + runtimeId))
            {
                var serverProjectHost = this.ServerProjectHosts.GetItem(runtimeId);
                if (serverProjectHost != null)
                {
                    serverProjectHost.SetRuntimeHandling(runtimeHandling);
                    this.FireServerProjectChanged(serverProjectHost);
                }
            }
        }

        /// <summary>
        /// Two groups of values, each blocked separately by its own deny flag. Example: if
        /// autostart options are denied but application settings are not, only tray, gateway, OPC
        /// UA and discovery values are copied. If both are denied, hasChanges stays false, so
        /// nothing is saved and no event is raised.
        /// </summary>
        public void SetServerManagerConfiguration(RemServerManagerConfiguration configuration)
        {
            this.ModifyConfiguration<ServerManagerConfiguration>(
                config =>
                {
                    // Modify the main configuration file
                    var hasChanges = false;
                    if (!this.Settings.SaveConfigSetting.HasFlag(ConfigurationModifications.DenyProjectAutoStartOptions))
                    {
                        hasChanges = config.ProjectAutostartEnabled != configuration.ProjectAutostartEnabled ||
                                     config.ProjectAutostartDelayTime != configuration.ProjectAutostartDelayTime ||
                                     config.RunInActiveUserSession != configuration.RunInActiveUserSession;

                        config.ProjectAutostartEnabled = configuration.ProjectAutostartEnabled;
                        config.ProjectAutostartDelayTime = configuration.ProjectAutostartDelayTime;
                        config.RunInActiveUserSession = configuration.RunInActiveUserSession;
                    }

                    if (!this.Settings.SaveConfigSetting.HasFlag(ConfigurationModifications.DenyApplicationConfiguration))
                    {
                        // hasChanges keeps a true result from the first group, so a change in
                        // either group saves the file.
                        hasChanges = (hasChanges ||
                                 config.SystemTrayEnabled !=
                                 configuration.SystemTrayEnabled || config.IsWebGatewayEnabled != configuration.IsWebGatewayEnabled || config.IsOpcUaServerEnabled != configuration.IsOpcUaServerEnabled || config.IsDeviceDiscoveryEnabled != configuration.IsDeviceDiscoveryEnabled);

                        config.SystemTrayEnabled = configuration.SystemTrayEnabled;
                        config.IsWebGatewayEnabled = configuration.IsWebGatewayEnabled;
                        config.IsOpcUaServerEnabled = configuration.IsOpcUaServerEnabled;
                        config.IsDeviceDiscoveryEnabled = configuration.IsDeviceDiscoveryEnabled;
                    }

                    return hasChanges;
                });
        }

        /// <summary>
        /// The delegate runs while the configuration lock is held, and the calling thread blocks
        /// until it can take the lock.
        /// </summary>
        public T GetConfigurationValue<T>(Func<ServerManagerConfiguration, T> getConfigurationFunc)
        {
            using (this.configurationLock.Lock())
            {
                return getConfigurationFunc(this.configuration);
            }
        }

        /// <summary>
        /// Same as GetConfigurationValue, except that waiting for the lock does not block a thread.
        /// </summary>
        public async Task<T> GetConfigurationValueAsync<T>(Func<ServerManagerConfiguration, T> getConfigurationFunc)
        {
            using (await this.configurationLock.LockAsync().ConfigureAwait(false))
            {
                return getConfigurationFunc(this.configuration);
            }
        }

        /// <summary>
        /// Saves while still holding the lock, and only when the delegate returns true.
        /// ConfigurationChanged is raised after the lock is released, always typed as
        /// ServerManagerConfiguration.
        /// </summary>
        public async Task<bool> ModifyConfigurationAsync(Func<ServerManagerConfiguration, Task<bool>> modifyConfigurationFuncAsync)
        {
            using (await this.configurationLock.LockAsync().ConfigureAwait(false))
            {
                if (!await modifyConfigurationFuncAsync(this.configuration).ConfigureAwait(false))
                {
                    return false;
                }

                this.configuration.Save();
            }

            this.FireConfigurationChanged<ServerManagerConfiguration>();

            return true;
        }

        /// <summary>
        /// T only selects the type name reported in ConfigurationChanged. The delegate, the save
        /// and the event follow the same order as ModifyConfigurationAsync.
        /// </summary>
        public bool ModifyConfiguration<T>(Func<ServerManagerConfiguration, bool> configurationFunc)
        {
            using (this.configurationLock.Lock())
            {
                if (!configurationFunc(this.configuration))
                {
                    return false;
                }

                this.configuration.Save();
            }

            this.FireConfigurationChanged<T>();

            return true;
        }

        /// <summary>
        /// Returns a copy of the directories taken under the lock, so later edits to the
        /// configuration do not change the array.
        /// </summary>
        public Task<ProjectsSearchDirectory[]> GetProjectsSearchDirectories()
            => this.GetConfigurationValueAsync(
                (config) => config.ProjectsSearchDirectories.ToArray());

        /// <summary>
        /// Returns the configuration's own collection, read without taking the configuration lock.
        /// </summary>
        public IEnumerable<ProjectTypeConfiguration> GetProjectTypeConfigurations()
            => this.configuration.ProjectTypeConfigurations;

        /// <summary>
        /// When application configuration changes are denied, the delegate is never run and the
        /// result is false.
        /// </summary>
        public Task<bool> ModifyApplicationConfiguration(Func<ServerManagerConfiguration, Task<bool>> configurationFunc)
        {
            if (this.Settings.SaveConfigSetting.HasFlag(ConfigurationModifications.DenyApplicationConfiguration))
            {
                return Task.FromResult(false);
            }

            return this.ModifyConfigurationAsync(configurationFunc);
        }

        /// <summary>
        /// Always throws, so the TCP settings fixed in Create cannot be changed through this
        /// interface.
        /// </summary>
        public void SetTcpEndpointConfiguration(RemTcpEndpointConfiguration configuration)
        {
            throw new NotSupportedException("Change tcp configuration is no longer supported.");
        }

        #endregion ' IServerManagerConfiguration '

        #region ' IProjectFactory '

        /// <summary>
        /// Exits the server manager unless it is running as a service.
        /// </summary>
        /// <returns>True if the server manager has exited.</returns>
        public bool Shutdown()
        {
            // A manager running as a service refuses and stays up. Otherwise Exit runs
            // synchronously before true is returned.
            if (this.Settings.RunningAsService)
            {
                return false;
            }

            this.Exit();

            return true;
        }

        /// <summary>
        /// Unloads an project from a System.AppDomain
        /// </summary>
        /// <param name="client"> The client. </param>
        /// <param name="serverProjectKey"> The project key. </param>
        public void UnloadProject(RemClientInformation client, string serverProjectKey)
        {
            // Looks the host up by project key. The host's current status is pushed with zero
            // clients. An unknown key only produces an error trace.
            if (this.ServerProjectHosts.TryGetValue(serverProjectKey, out var project))
            {
                project.ReleaseAppDomain();
                this.ChangeServerProjectStatus(
                    project,
                    new RemServerProjectStatus { Clients = 0, Status = project.Status });
                return;
            }

            DebugTrace.WriteLine(DebugTraceLevel.Error, TraceModuleName, "Error unloading project! No server project host has id:'{0}'!", serverProjectKey);
        }

        /// <summary>
        /// Intentionally does nothing; changes are applied through the Modify and Set methods
        /// instead.
        /// </summary>
        public void UpdateConfiguration()
        {
        }

        /// <summary>
        /// Raised only when there are subscribers. TypeName is always the name of T. RemTypeName is
        /// set for four known types: for example, ServerManagerConfiguration maps to
        /// RemServerManagerConfiguration. Any other type leaves RemTypeName unset.
        /// </summary>
        private void FireConfigurationChanged<T>()
        {
            if (this.ConfigurationChanged != null)
            {
                var type = typeof(T);
                var args = new RemConfigurationChangedEventArgs { TypeName = type.Name };

                if (type == typeof(TcpCommunicationConfig))
                {
                    args.RemTypeName = typeof(RemTcpEndpointConfiguration).Name;
                }
                else if (type == typeof(ServerManagerConfiguration))
                {
                    args.RemTypeName = typeof(RemServerManagerConfiguration).Name;
                }
                else if (type == typeof(ProjectsSearchDirectory[]))
                {
                    args.RemTypeName = typeof(RemProjectsSearchDirectoryConfiguration).Name;
                }
                else if (type == typeof(RemWebGatewayConfiguration))
                {
                    args.RemTypeName = typeof(RemWebGatewayConfiguration).Name;
                }

                this.ConfigurationChanged(this, args);
            }
        }

        /// <summary>
        /// The host's status is changed first and the event follows, so listeners see the new
        /// status. A null host, such as one from an unknown id, is ignored.
        /// </summary>
        internal void ChangeServerProjectStatus(IProjectHost host, RemServerProjectStatus status)
        {
            if (host != null)
            {
                host.ChangeStatus(status);
                this.FireServerProjectChanged(host);
            }
        }

        internal void FireServerProjectChanged(IProjectHost host)
        {
            if (host == null)
            {
                return;
            }

            // The host is converted once, and the same snapshot feeds the trace, the license
            // check, the event and the autostart completion.
            var remServerRuntimeProject = host.ToRemServerRuntimeProject();
            TraceSource.TraceVerbose(RuntimeManagementTraceGroups.ApplicationProcessStart | RuntimeManagementTraceGroups.ProjectServerProcess,
                $"{remServerRuntimeProject.HostHandling} Status Changed: {remServerRuntimeProject.ProjectKey} status: {remServerRuntimeProject.Status} client count:{remServerRuntimeProject.ConnectedClients}");

            // A status that does not count as a successful load makes the license manager treat
            // the host as unloaded.
            if (!remServerRuntimeProject.Status.LoadSucceeded())
            {
                this.licenseManager.OnServerProjectUnloaded(host);
            }

            this.ServerProjectChanged?.Invoke(this, new RemServerRuntimeProjectChangedEventArgs { Project = remServerRuntimeProject });

            // Only hosts registered for autostart waiting are affected. The source is resolved
            // with the first reported status that is neither Running nor Loaded; later calls to
            // TrySetResult have no effect.
            if (this.autostartProjectTaskCompletionSources.TryGetValue(host, out var tcs)
                && remServerRuntimeProject.Status != RemServerRuntimeStatus.Running
                && remServerRuntimeProject.Status != RemServerRuntimeStatus.Loaded)
            {
                tcs.TrySetResult(remServerRuntimeProject.Status);
            }
        }

        /// <summary>
        /// Null-conditional call, so a shutdown without subscribers is a no-op.
        /// </summary>
        private void FireShutdownRequested()
        {
            this.ShutdownRequested?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region internal project life cycle functions

        /// <summary>
        /// Builds the key from name, version and handling. An existing host is refreshed from its
        /// project file. If that refresh throws, the host is marked invalid or not available,
        /// listeners are told, and the lookup fails. A missing host is created from a matching
        /// registration and then looked up again by the same key.
        /// </summary>
        private async Task<(bool success, IProjectHost projectHost)> TryGetProjectHostAsync(string projectName, string runtimeVersion, ProjectHostHandling handling)
        {
            var projectKey = ServerProjectHostCollection.CreateKey(projectName, runtimeVersion, handling);
            DebugTrace.WriteLine(DebugTraceLevel.Info, TraceModuleName, RuntimeManagementTraceGroups.ServerManager, "Get Runtime with project Key:'{0}'", projectKey);

            if (this.ServerProjectHosts.TryGetValue(projectKey, out var projectHost))
            {
                try
                {
                    projectHost?.Configuration.RefreshFromProjectFileInfo();
                    return (true, projectHost);
                }
                catch (Exception ex)
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Error, TraceModuleName, RuntimeManagementTraceGroups.ServerManager, ex.Message);
                    if (projectHost != null)
                    {
                        // InvalidDataException marks the registration as invalid. Any other
                        // exception marks the project as not available with zero clients.
                        projectHost.ChangeStatus(
                            ex is InvalidDataException
                                ? RemServerProjectStatus.InvalidProjectRegistration
                                : new RemServerProjectStatus { Status = RemServerRuntimeStatus.ProjectNotAvailable, Clients = 0 });
                        this.FireServerProjectChanged(projectHost);
                        return (false, null);
                    }
                }
            }
            else
            {
                // The registration search runs under the configuration lock, because it reads the
                // configuration.
                var (found, projectRegistration) = await this.GetConfigurationValueAsync(
                    (config) => this.ProjectRegistrationService.TryFindProjectRegistration(config, projectName, runtimeVersion, out var registration)
                    ? (true, registration)
                    : (false, null)).ConfigureAwait(false);
                if (!found)
                {
                    return (false, null);
                }

                // AddProjectHost may fail or create no host for this key. The second lookup covers
                // both cases and returns false.
                this.AddProjectHost(projectRegistration);
                if (this.ServerProjectHosts.TryGetValue(projectKey, out projectHost))
                {
                    return (true, projectHost);
                }
            }

            return (false, null);
        }

        /// <summary>
        /// Hosts other than project servers are never limited. Project servers get a limit of one,
        /// except solutions, whose limit comes from the license and counts as unlimited when zero
        /// or below. Running project servers of the same file type and version are counted against
        /// the limit.
        /// </summary>
        private async Task<(bool allowed, int running, int limit)> TryGetProjectServerLimitationAsync(IProjectHost projectHost)
        {
            if (projectHost.Handling != ProjectHostHandling.ProjectServer)
            {
                return (true, 0, 0);
            }

            var serverLimit = 1;
            if (projectHost.ProjectFileType == ProjectFileType.Solution)
            {
                serverLimit = await this.licenseManager.GetProjectServerLimitationsAsync(projectHost.RuntimeVersion);
                if (serverLimit <= 0)
                {
                    return (true, 0, 0);
                }
            }

            // The inner Any looks only at the requested host's key. When any host with that key is
            // configured as SingleApp, every candidate fails this test, the count is zero and the
            // start is allowed.
            var serverProjectsRunning = this.ServerProjectHosts.Values.Count(
                host => host.IsLoadedOrRunning
                        && host.Handling == ProjectHostHandling.ProjectServer
                        && host.ProjectFileType == projectHost.ProjectFileType
                        && host.VersionString == projectHost.VersionString
                        && !this.ServerProjectHosts.Values.Any(h => h.ProjectKey == projectHost.ProjectKey &&
                                       h.Configuration.HostHandling == ProjectHostHandling.SingleApp));
            // Example: limit 1 with one matching server already loaded gives 1 < 1, so the start
            // is refused, with running 1 and limit 1.
            return (serverProjectsRunning < serverLimit, serverProjectsRunning, serverLimit);
        }

        /// <summary>
        /// Applies the server limit before starting. A started host returns the status from its
        /// start task. On an exception, the runtime is shut down and the failure status is pushed
        /// with zero clients, so the host never stays half-started.
        /// </summary>
        private async Task<RemServerRuntimeStatus> LoadServerProjectAsync(RemClientInformation client, IProjectHost projectHost, bool executingAutostart)
        {
            RemServerRuntimeStatus status;
            var (allowed, running, limitation) = await this.TryGetProjectServerLimitationAsync(projectHost).ConfigureAwait(false);
            if (!allowed)
            {
                // A refused Mdb project reports that the server manager is unavailable. Other
                // refused file types report that the maximum number of servers has been reached.
                if (projectHost.ProjectFileType == ProjectFileType.Mdb)
                {
                    TraceSource.TraceError(RuntimeManagementTraceGroups.ProjectServerProcess,
                        $"Failed to start project server '{projectHost.ProjectKey}' Mdb projects can only run once.");
                    return RemServerRuntimeStatus.ServerManagerNotAvailable;
                }

                TraceSource.TraceError(RuntimeManagementTraceGroups.ProjectServerProcess,
                    $"Failed to start project server '{projectHost.ProjectKey}'. {limitation} are allowed, {running} are running.");

                return RemServerRuntimeStatus.ProjectServerMaxConnectionsReached;
            }

            try
            {
                // The run-in-active-session setting is read under the configuration lock and
                // passed to the start.
                var runInUserContext = await this.GetConfigurationValueAsync(config => config.RunInActiveUserSession).ConfigureAwait(false);
                // The start task is created before the trace line, so the trace can include the
                // initial client information the start has set.
                var startStatusTask = projectHost.StartRuntimeServerAsync(client, runInUserContext, executingAutostart);
                DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, RuntimeManagementTraceGroups.ServerManager, "Creating project server of '{0}({1})' by '{2}'.", projectHost.ProjectName, projectHost.VersionString, projectHost.InitialClientInfo);

                return await startStatusTask.ConfigureAwait(false);
            }
            catch (RaldeRen.Runtime.RuntimeException runtimeException)
            {
                // For a runtime failure the host's own status is kept. Any other exception maps to
                // ServerManagerNotAvailable.
                status = projectHost.Status;
                TraceSource.TraceError(RuntimeManagementTraceGroups.ApplicationExecution, $"Failed to start application '{projectHost.ProjectKey}' from  directory'{projectHost.ProjectDir}': {runtimeException.Event}");
            }
            catch (Exception e)
            {
                status = RemServerRuntimeStatus.ServerManagerNotAvailable;
                DebugTrace.Write(TraceModuleName, e);
            }

            // Cleanup after we have no project server process
            await projectHost.ShutdownRuntimeServerAsync(true);
            // Pushing the failure status also resolves a waiting autostart completion source,
            // because failure statuses are neither Running nor Loaded.
            this.ChangeServerProjectStatus(projectHost, new RemServerProjectStatus { Clients = 0, Status = status });
            return status;
        }

        /// <summary>
        /// The power-fail flag is set before any host is contacted, so LoadProject and StartProject
        /// refuse new starts from then on. All hosts enter the safe state concurrently. A null
        /// result leaves that host's status unchanged.
        /// </summary>
        public Task EnterSafeStateAsync(PowerFailStatus powerFailStatus)
        {
            this.PowerfailTriggered = true;

            return Task.WhenAll(this.ServerProjectHosts.Values.Select(async (host) =>
            {
                var result = await host.EnterSafeStateAsync(powerFailStatus);
                if (result != null)
                {
                    this.ChangeServerProjectStatus(host, result);
                }
            })
            );
        }

        #endregion

        #region ' IClientProjectManager '

        /// <summary>
        /// Searches the handlings in a fixed order, SingleApp, ClientApp, WebSite and then WebApp,
        /// and uses the first match. Project server hosts are not searched here, and the version is
        /// used without shortening or a protocol check.
        /// </summary>
        public async Task<RemLoadProjectInformation> StartProject(RemClientInformation client, string version, string projectName)
        {
            using (TraceSource.GetTracker(RuntimeManagementTraceGroups.ServerManager | RuntimeManagementTraceGroups.FunctionCalls, "StartProject: " + projectName))
            {
                if (this.PowerfailTriggered)
                {
                    return new RemLoadProjectInformation
                    {
                        ProjectVersion = version,
                        ProjectName = projectName,
                        Status = RemServerRuntimeStatus.ErrorPowerDown,
                        Success = RemStartServerSuccess.ManagerInitializationFailed,
                    };
                }

                // Test if a single project with that name exists
                var (notFound, projectHost) = await this.TryGetProjectHostAsync(projectName, version, ProjectHostHandling.SingleApp).ConfigureAwait(false);

                // notFound holds the success flag returned by TryGetProjectHostAsync, so this
                // branch runs when the SingleApp lookup failed.
                if (!notFound)
                {
                    // Test if a client project with that name exists
                    (notFound, projectHost) = await this.TryGetProjectHostAsync(projectName, version, ProjectHostHandling.ClientApp).ConfigureAwait(false);
                    if (!notFound)
                    {
                        // Test if a web project with that name exists
                        (notFound, projectHost) = await this.TryGetProjectHostAsync(projectName, version, ProjectHostHandling.WebSite).ConfigureAwait(false);
                        if (!notFound)
                        {
                            // Test if a web app with that name exists
                            (notFound, projectHost) = await this.TryGetProjectHostAsync(projectName, version, ProjectHostHandling.WebApp).ConfigureAwait(false);
                            if (!notFound)
                            {
                                return new RemLoadProjectInformation
                                {
                                    ProjectVersion = version,
                                    ProjectName = projectName,
                                    Status = RemServerRuntimeStatus.ProjectNotAvailable,
                                    Success = RemStartServerSuccess.ProjectDirectoryNotAvailable,
                                };
                            }
                        }
                    }
                }

                RemServerRuntimeStatus? status = null;
                // Same check-and-start under the load lock as in LoadProject. An already loaded or
                // running host is returned as it is, with a null status.
                using (await this.loadProjectLock.LockAsync().ConfigureAwait(false))
                {
                    if (projectHost.IsLoadedOrRunning)
                    {
                        DebugTrace.WriteLine(DebugTraceLevel.Info, TraceModuleName, RuntimeManagementTraceGroups.ServerManager, "Instance already exists started by '{0}' at {1}", projectHost.InitialClientInfo, projectHost.StartTime);
                    }
                    else
                    {
                        status = await this.LoadServerProjectAsync(client, projectHost, false).ConfigureAwait(false);
                    }
                }

                return projectHost.ToRemLoadProjectInformation(status);
            }
        }

        /// <summary>
        /// Always throws, so projects cannot be closed through this interface.
        /// </summary>
        public Task CloseProject(RemClientInformation client, string projectKey) => throw new NotSupportedException();

        #endregion ' IClientProjectManager '

        #region ' IProjectRegistrationCallbacks '

        /// <summary>
        /// Unlike the hosts created in Initialize, hosts for later registrations raise change
        /// events.
        /// </summary>
        public void OnRegistrationAdded(RegisteredProjectSettings projectSettings) => this.AddProjectHost(projectSettings);

        /// <summary>
        /// Ignores registrations that have no host. Otherwise an application host refreshes its
        /// executable path and a single-app host adds or removes its associated server. Listeners
        /// are told in either case.
        /// </summary>
        public void OnRegistrationChanged(RegisteredProjectSettings projectSettings)
        {
            if (!this.ServerProjectHosts.TryGetValue(ServerProjectHostCollection.CreateKey(projectSettings), out var projectHost))
            {
                return;
            }

            if (projectHost is IApplicationProjectHost applicationProjectHost)
            {
                applicationProjectHost.UpdateExecutablePath();
            }

            if (projectHost is SingleProjectHost singleProjectHost)
            {
                this.UpdateRunSingleAsClientServer(singleProjectHost);
            }

            this.FireServerProjectChanged(projectHost);
        }

        public void OnRegistrationRemoved(RegisteredProjectSettings projectSettings)
        {
            // Removes every host stored under the registration's key. ToArray completes the
            // removal before the loop body raises any notification.
            foreach (var projectHosts in this.ServerProjectHosts.RemoveAll(ServerProjectHostCollection.CreateKey(projectSettings))
                                             .ToArray())
            {
                // For a removed single-app host that had an associated server, the registration
                // service is told that the associated server's configuration was removed too.
                if (projectHosts is SingleProjectHost singleProjectHost && singleProjectHost.Configuration.RunSingleAsClientServer && singleProjectHost.AssociatedServerHost != null)
                {
                    this.ProjectRegistrationService.FireProjectConfigurationChanged(
                        singleProjectHost.AssociatedServerHost.Configuration,
                        ProjectRegistrationChangeCause.Removed,
                        singleProjectHost.AssociatedServerHost.ProjectType);
                }
            }
        }

        /// <summary>
        /// Keeps the associated server host in step with the RunSingleAsClientServer flag, and does
        /// nothing when they already match. Switching on creates the server host and adds it to the
        /// collection. Switching off removes it. The AttributeChanged notification for the
        /// single-app configuration is raised even when skipChangeEvents is true.
        /// </summary>
        private void UpdateRunSingleAsClientServer(SingleProjectHost singeProjectHost, bool skipChangeEvents = false)
        {
            if (singeProjectHost.Configuration.RunSingleAsClientServer == (singeProjectHost.AssociatedServerHost != null))
            {
                return;
            }

            if (singeProjectHost.Configuration.RunSingleAsClientServer)
            {
                var projectHostServer = singeProjectHost.CreateAssociatedServerProject();
                this.ProjectRegistrationService.FireProjectConfigurationChanged(
                    singeProjectHost.Configuration,
                    ProjectRegistrationChangeCause.AttributeChanged,
                    singeProjectHost.ProjectType);

                // The associated server host gets its own entry in the host collection, so lookups
                // and the server limit see it.
                this.ServerProjectHosts.Add(projectHostServer);

                if (!skipChangeEvents)
                {
                    this.ProjectRegistrationService.FireProjectConfigurationChanged(
                        projectHostServer.Configuration,
                        ProjectRegistrationChangeCause.Added,
                        projectHostServer.ProjectType);

                    this.FireServerProjectChanged(projectHostServer);
                }

                return;
            }

            var associatedServerProjectHost = singeProjectHost.RemoveAssociatedServerProject();
            this.ProjectRegistrationService.FireProjectConfigurationChanged(
                singeProjectHost.Configuration,
                ProjectRegistrationChangeCause.AttributeChanged,
                singeProjectHost.ProjectType);

            // Removed is only reported when the associated host was actually in the collection,
            // and only when change events are not skipped.
            if (this.ServerProjectHosts.Remove(associatedServerProjectHost))
            {
                if (!skipChangeEvents)
                {
                    this.ProjectRegistrationService.FireProjectConfigurationChanged(
                        associatedServerProjectHost.Configuration,
                        ProjectRegistrationChangeCause.Removed,
                        associatedServerProjectHost.ProjectType);
                }
            }
        }
        #endregion ' IProjectRegistrationCallbacks '
    }
}
