/*
 * Connects to a Server Manager, locally or over TCP, and exposes its configuration, project
 * registrations, runtime projects and service controls through proxy managers attached to one
 * channel. The public ConnectAsync overloads lead to the private ConnectAsync, which creates the
 * channel, hooks its events and attaches the proxy managers. After that, InitializeProjectLists
 * fills the ProjectRegistrations and RuntimeControls caches, or LogInUserAsync does so once a
 * login succeeds when the server requires authentication. Server events then keep those caches
 * current, and ExitAsync, a disconnect or DisconnectAsync empties them. Most operations check
 * IsConnected, and the control getters also check authorization, before calling through a proxy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Communication;
using RaldeRen.Communication.Authorization;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.Communication.TransportChannels;
using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.ProjectDeployment;
using RaldeRen.RuntimeManagement;
using RaldeRen.ServerManager.Controlling.TraceGroups;
using RaldeRen.ServicesManagement;
using RaldeRen.WebHosting;

namespace RaldeRen.ServerManager.Controlling
{
    /// <summary>
    /// Also implements IProxyStubServices, so other code can create stubs and proxies bound to
    /// whichever channel this instance currently holds.
    /// </summary>
    public class ServerManagerControl : IProxyStubServices
    {
        /// <summary>
        /// Service URIs, versioned as the Server Manager registers them (by the version of the
        /// assembly holding the contract). GetWebServerControlAsync and GetServicesManagerAsync
        /// compare them with the channel's registered channels to find out whether the target
        /// offers that service.
        /// </summary>
        private static readonly Uri WebHostServiceUri = RaldeRen.Communication.NetCommand.ServiceUri.Create<IWebHostService>();
        private static readonly Uri ClientProjectManagerUri = RaldeRen.Communication.NetCommand.ServiceUri.Create<IClientProjectManager>();
        private static readonly Uri ServicesManagerUri = RaldeRen.Communication.NetCommand.ServiceUri.Create<IServicesManager>();

        /// <summary>
        /// Trace source for verbose diagnostics, such as swallowed project-list errors and logouts
        /// without an authentication service; it is also handed to each WebGatewayControl.
        /// </summary>
        private readonly ServerManagerControllingTraceSource traceSource = new ServerManagerControllingTraceSource();
        /// <summary>
        /// Only this manager and serverProjectManagerProxy are built around a concrete proxy
        /// instance. Each manager listed in ProxyManagers is bound to the channel in ConnectAsync.
        /// </summary>
        private readonly ProxyManager<ServerManagerConfigurationProxy> serverManagerConfigProxy = new ProxyManager<ServerManagerConfigurationProxy>(new ServerManagerConfigurationProxy());
        private readonly ProxyManager<IProjectDeployment> projectDeploymentProxy = new ProxyManager<IProjectDeployment>();
        private readonly ProxyManager<IProjectRegistration> projectRegistrationProxy = new ProxyManager<IProjectRegistration>();
        private readonly ProxyManager<ServerProjectManagerProxy> serverProjectManagerProxy = new ProxyManager<ServerProjectManagerProxy>(new ServerProjectManagerProxy());
        private readonly ProxyManager<IClientProjectManager> clientProjectManagerProxy = new ProxyManager<IClientProjectManager>();
        private readonly ProxyManager<IProjectServerConfiguration> projectServerConfigProxy = new ProxyManager<IProjectServerConfiguration>();
        private readonly ProxyManager<IWebHostService> webHostServiceProxy = new ProxyManager<IWebHostService>();
        private readonly ProxyManager<IDebugTraceViewer2> debugTraceViewer = new ProxyManager<IDebugTraceViewer2>();
        private readonly ProxyManager<IDebugTraceConfiguration> debugTraceConfiguration = new ProxyManager<IDebugTraceConfiguration>();
        private readonly ProxyManager<IServicesManager> servicesManagerProxy = new ProxyManager<IServicesManager>();

        private AsyncChannelClient channelClient;
        /// <summary>
        /// Every object returned by GetConfigurationAsync is kept here, so that
        /// HandleConfigurationChanged can update it in place when the server reports a change.
        /// </summary>
        private readonly List<ServerManagerConfiguration> configurations = new List<ServerManagerConfiguration>();
        private readonly AsyncLazy<TraceEventsControl> traceEventsControl;

        /// <summary>
        /// Guards configurationChanged and isConfigurationChangedEventHandlerAdded together, so
        /// that the first add and the last remove are decided consistently between threads.
        /// </summary>
        public object configurationChangedLock = new();
        /// <summary>
        /// True while at least one local subscriber exists and the remote ConfigurationChanged
        /// handler should be hooked on the server proxy.
        /// </summary>
        private bool isConfigurationChangedEventHandlerAdded;

        private string applicationName;
        private bool isLocal;
        /// <summary>
        /// Volatile because it is read and written from async continuations and from the channel
        /// event handlers, which may run on different threads.
        /// </summary>
        private volatile bool projectEventsAttached;

        /// <summary>
        /// False before the first connect, while channelClient is still null.
        /// </summary>
        public bool IsConnected => channelClient?.IsConnected ?? false;

        public event EventHandler<ServerManagerConfiguration> ConfigurationChanged
        {
            // Only the first subscriber hooks the remote event. The remote call runs outside the
            // lock and blocks until the proxy has registered the handler.
            add
            {
                lock (configurationChangedLock)
                {
                    configurationChanged += value;
                    if (isConfigurationChangedEventHandlerAdded)
                    {
                        return;
                    }
                    isConfigurationChangedEventHandlerAdded = true;
                }
                serverManagerConfigProxy.InvokeAsync(smc =>
                {
                    smc.ConfigurationChanged += HandleConfigurationChanged;
                }).GetAwaiter().GetResult();
            }
            // The remote handler is unhooked only once no local subscriber is left. While any
            // handler remains, the method returns inside the lock.
            remove
            {
                lock (configurationChangedLock)
                {
                    configurationChanged -= value;
                    if (isConfigurationChangedEventHandlerAdded && configurationChanged != null)
                    {
                        return;
                    }
                    isConfigurationChangedEventHandlerAdded = false;
                }
                serverManagerConfigProxy.InvokeAsync(smc =>
                {
                    smc.ConfigurationChanged -= HandleConfigurationChanged;
                }).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Read by InitializeProjectLists and ExitAsync to decide whether the remote handler must
        /// be re-hooked or unhooked along with the project events.
        /// </summary>
        internal bool IsConfigurationChangedEventHandlerAdded
        {
            get
            {
                lock (configurationChangedLock)
                {
                    return isConfigurationChangedEventHandlerAdded;
                }
            }
        }

        /// <summary>
        /// Backing delegate for the public ConfigurationChanged event. HandleConfigurationChanged
        /// raises it with a freshly converted configuration.
        /// </summary>
        private event EventHandler<ServerManagerConfiguration> configurationChanged;

        public event EventHandler<EventArgs> Connected;
        public event EventHandler<DisconnectedCause> Disconnected;

        public ProjectRegistrationCollection ProjectRegistrations { get; }
        public RuntimeControlCollection RuntimeControls { get; }

        /// <summary>
        /// Falls back to a fixed name while none is set. The name is passed to the channel clients
        /// and to the local debug trace setup.
        /// </summary>
        public string ApplicationName
        {
            get => applicationName ?? "ServerManager Controlling";
            set => applicationName = value;
        }

        /// <summary>
        /// Enumerated lazily in declaration order. ConnectAsync walks it to bind the managers to a
        /// new channel, so a proxy field that is not yielded here is never attached.
        /// </summary>
        internal IEnumerable<IProxyManager> ProxyManagers
        {
            get
            {
                yield return serverManagerConfigProxy;
                yield return projectDeploymentProxy;
                yield return projectRegistrationProxy;
                yield return serverProjectManagerProxy;
                yield return clientProjectManagerProxy;
                yield return projectServerConfigProxy;
                yield return webHostServiceProxy;
                yield return debugTraceViewer;
                yield return debugTraceConfiguration;
                yield return servicesManagerProxy;
            }
        }

        public ServerManagerControl()
        {
            // The factory reads the channelClient field each time a RuntimeControl is created, so
            // new entries use the channel current at that moment, not the one from construction
            // time.
            RuntimeControls = new RuntimeControlCollection(
                sp => new RuntimeControl(
                    channelClient,
                    serverProjectManagerProxy.GetInterfaceAsync,
                    clientProjectManagerProxy.GetInterfaceAsync,
                    sp
                    ));

            // Registrations get GetRuntimeControlAsync as a delegate, so they look up their
            // runtime control in the RuntimeControls cache rather than holding one directly.
            ProjectRegistrations = new ProjectRegistrationCollection(
                pr => new ProjectRegistration(
                    this,
                    pr,
                    GetRuntimeControlAsync
                    ));

            // The TraceEventsControl is built on first request and then shared by every later
            // GetTraceEventControlAsync call.
            traceEventsControl = new AsyncLazy<TraceEventsControl>(ct => new TraceEventsControl(debugTraceViewer, debugTraceConfiguration));
        }

        public Task ConnectAsync(string hostname)
        {
            // Uses the configured local TCP port, or Constants.DefaultTcpPort when none is
            // configured. The private ConnectAsync compares that same value to decide whether to
            // use a local channel.
            return ConnectAsync(hostname, CommunicationSettings.Default.LocalTcpPort ?? Constants.DefaultTcpPort);
        }

        public Task ConnectAsync(string hostname, int port)
        {
            return ConnectAsync(hostname, port, CancellationToken.None);
        }

        public async Task ConnectAsync(string hostname, int port, TimeSpan timeOut)
        {
            using CancellationTokenSource cts = new CancellationTokenSource(timeOut == default ? Timeout.InfiniteTimeSpan : timeOut);
            await ConnectAsync(hostname, port, cts.Token, new CommunicationSettings { SendCommandTimeout = timeOut == default ? CommunicationSettings.Default.SendCommandTimeout : timeOut, ConnectTimeout = CommunicationSettings.Default.ConnectTimeout, MaxInitialConnects = 1 }, useSsl: false).ConfigureAwait(false);
            // When the server needs a login, the project lists are left empty here, and
            // LogInUserAsync loads them after a successful login.
            if (!IsAuthentificationRequired)
            {
                // Uses the same token as the connect, so the time limit covers both connecting and
                // loading the lists.
                await InitializeProjectLists(cts.Token).ConfigureAwait(false);
            }
        }

        public Task ConnectAsync(string hostname, int port, CancellationToken ct)
        {
            return ConnectAsync(hostname, port, ct, useSsl: false, certificate: null);
        }

        /// <summary>
        /// Passes CommunicationSettings.Default itself, so for TCP the private ConnectAsync writes
        /// useSsl and certificate into that shared settings object.
        /// </summary>
        public async Task ConnectAsync(string hostname, int port, CancellationToken ct, bool useSsl, X509Certificate? certificate)
        {
            await ConnectAsync(hostname, port, ct, CommunicationSettings.Default, useSsl, certificate).ConfigureAwait(false);
            if (!IsAuthentificationRequired)
            {
                await InitializeProjectLists(ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The default port here is the literal 7100, not the configured local TCP port used by the
        /// hostname-only overload.
        /// </summary>
        public Task<bool> ConnectAsUserAsync(string hostname, string userName, string password, string domain, int port = 7100)
        {
            return ConnectAsUserAsync(hostname, userName, password, domain, useSsl: false, certificate: null, port: port);
        }

        /// <summary>
        /// Returns the login result. When the server requires no authentication, LogInUserAsync
        /// returns false, so this also returns false and the project lists are not loaded.
        /// </summary>
        public async Task<bool> ConnectAsUserAsync(string hostname, string userName, string password, string domain,
            bool useSsl, X509Certificate certificate, int port = 7100)
        {
            await ConnectAsync(hostname, port, CancellationToken.None, CommunicationSettings.Default, useSsl, certificate).ConfigureAwait(false);
            if (await LogInUserAsync(userName, password, domain).ConfigureAwait(false))
            {
                return true;
            }
            return false;
        }

        private async Task ConnectAsync(string hostname, int port, CancellationToken ct, CommunicationSettings communicationSettings, bool useSsl, X509Certificate? certificate = null)
        {
            // A second connect while connected is ignored, even when it names a different host or
            // port.
            if (IsConnected)
                return;

            ServerManagerControlHost.SetUpLocalDebugTraceAsync(ApplicationName);

            isLocal = IPAddressHelper.IsLocalhost(hostname);
            // The local channel is chosen only for a localhost name on the configured local port.
            // A local host on any other port goes through TCP.
            if (isLocal && port == (CommunicationSettings.Default.LocalTcpPort ?? Constants.DefaultTcpPort))
            {
                channelClient = new LocalChannelClient(Guid.NewGuid(), communicationSettings, ApplicationName);
            }
            else
            {
                // The SSL settings are written into the passed settings object and apply only to
                // the TCP channel.
                communicationSettings.UseSsl = useSsl;
                communicationSettings.Certificate = certificate;
                channelClient = new TcpChannelClient(hostname, port, communicationSettings, ApplicationName);
            }

            // Hooked before connecting so that a failure during the connect is still reported
            // through Disconnected.
            channelClient.Disconnected += ChannelClient_Disconnected;

            await channelClient.ConnectAsync(ct).ConfigureAwait(false);

            // Hooked only after the first connect completes, so ChannelClient_Connected handles
            // later connections, while the public overloads load the lists for this first one.
            channelClient.Connected += ChannelClient_Connected;

            // Enumerable.All calls Attach on each manager in ProxyManagers order and stops at the
            // first one that returns false.
            ProxyManagers.All(pm => pm.Attach(channelClient));
        }

        /// <summary>
        /// Requires a prior connect, because channelClient is only assigned in ConnectAsync.
        /// </summary>
        public bool IsAuthentificationRequired => channelClient.IsAuthentificationRequired;

        public bool IsAuthorized => channelClient.IsAuthorized;

        /// <summary>
        /// Returns false without calling the server when no authentication is required.
        /// </summary>
        public async Task<bool> LogInUserAsync(string user, string password, string domain, CancellationToken ct = default)
        {
            if (!IsAuthentificationRequired)
            {
                return false;
            }

            // Taken before the login, so the lists are loaded only on the change from unauthorized
            // to authorized. A second login by another user does not add the projects again.
            bool isAuthorized = IsAuthorized;
            if (!await channelClient.LogInUserAsync(user, password, domain, ct).ConfigureAwait(false))
            {
                return false;
            }

            if (!isAuthorized)
            {
                await InitializeProjectLists().ConfigureAwait(false);
            }

            return true;
        }

        /// <summary>
        /// Logging out does not clear the ProjectRegistrations or RuntimeControls caches.
        /// </summary>
        public async Task LogOutUserAsync(CancellationToken ct = default)
        {
            if (!channelClient.IsAuthentificationRequired)
            {
                traceSource.TraceVerbose(ServerManagerControllingTraceGroups.ServerManager, "User authentification service not available.");
                return;
            }

            await channelClient.LogOutUserAsync(ct).ConfigureAwait(false);
        }

        public Task<AuthorizationRoles> GetUserRolesAsync()
        {
            // Reads the roles the channel currently holds; no server call is made.
            return Task.FromResult(channelClient.AuthorizationRoles);
        }

        private async Task InitializeProjectLists(CancellationToken ct = default)
        {
            // Hooked once until ExitAsync unhooks them and resets the flag, so a later load
            // hooks them again.
            if (!projectEventsAttached)
            {
                await projectRegistrationProxy.InvokeAsync(pr =>
                {
                    pr.ProjectConfigurationChanged += HandleProjectConfigurationChanged;
                }, ct).ConfigureAwait(false);
                await serverProjectManagerProxy.InvokeAsync(spm =>
                {
                    spm.ServerProjectChanged += HandleServerProjectChanged;
                }, ct).ConfigureAwait(false);
                projectEventsAttached = true;
            }
            // Runtime projects are loaded before registrations. Each block fails on its own, so a
            // non-security error in one still lets the other list load.
            try
            {
                var remProjects = await serverProjectManagerProxy.InvokeAsync(spm => spm.GetServerProjects(), ct).ConfigureAwait(false);
                RuntimeControls.AddRange(remProjects);
            }
            catch (SecurityException ex)
            {
                await ExitAsync().ConfigureAwait(false);
                throw ex;
            }
            catch (Exception ex)
            {
                traceSource.TraceVerbose(ServerManagerControllingTraceGroups.ServerManager, $"Exception occurred in InitializeProjectLists(1): {ex}");
            }
            try
            {
                var projectRegistrations = await projectRegistrationProxy.InvokeAsync(pr => pr.GetProjectConfigurations(), ct).ConfigureAwait(false);
                ProjectRegistrations.AddRange(projectRegistrations);
            }
            catch (SecurityException ex)
            {
                await ExitAsync().ConfigureAwait(false);
                throw ex;
            }
            catch (Exception ex)
            {
                traceSource.TraceVerbose(ServerManagerControllingTraceGroups.ServerManager, $"Exception occurred in InitializeProjectLists(2): {ex}");
            }

            // ExitAsync unhooks the remote configuration handler together with the project events,
            // so it is re-hooked here when local subscribers still exist.
            if (IsConfigurationChangedEventHandlerAdded)
            {
                serverManagerConfigProxy.InvokeAsync(smc =>
                {
                    smc.ConfigurationChanged += HandleConfigurationChanged;
                }).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// The caches are cleared before any remote call, so they are empty even when unhooking
        /// fails. Exceptions from unhooking are swallowed.
        /// </summary>
        private async Task ExitAsync()
        {
            ProjectRegistrations.Clear();
            RuntimeControls.Clear();
            try
            {
                await projectRegistrationProxy.InvokeAsync(pr =>
                {
                    pr.ProjectConfigurationChanged -= HandleProjectConfigurationChanged;
                }).ConfigureAwait(false);
                await serverProjectManagerProxy.InvokeAsync(spm =>
                {
                    spm.ServerProjectChanged -= HandleServerProjectChanged;
                }).ConfigureAwait(false);
                // Reset only when both unhook calls succeed. If either throws, the flag stays true
                // and the next load does not hook the events again.
                projectEventsAttached = false;

                if (IsConfigurationChangedEventHandlerAdded)
                {
                    serverManagerConfigProxy.InvokeAsync(smc =>
                    {
                        smc.ConfigurationChanged -= HandleConfigurationChanged;
                    }).GetAwaiter().GetResult();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs for connections after the first one. Because this is async void, every exception is
        /// caught here. If the lists fail to load with a SecurityException, Connected is not
        /// raised.
        /// </summary>
        private async void ChannelClient_Connected(object sender, TransportConnectionStateChangedEventArgs e)
        {
            try
            {
                await InitializeProjectLists().ConfigureAwait(false);
                Connected?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Both caches are emptied before subscribers learn of the disconnect, so handlers of
        /// Disconnected see no stale projects.
        /// </summary>
        private async void ChannelClient_Disconnected(object sender, TransportConnectionStateChangedEventArgs e)
        {
            try
            {
                ProjectRegistrations.Clear();
                RuntimeControls.Clear();
                Disconnected?.Invoke(this, e.Cause.ToDisconnectedCause());
            }
            catch (Exception)
            {
            }
        }

        private void HandleServerProjectChanged(object sender, RemServerRuntimeProjectChangedEventArgs e)
        {
            // The server sends the full project, so adding and changing go through the same
            // AddOrUpdate.
            RuntimeControls.AddOrUpdate(e.Project);
        }

        /// <summary>
        /// ExitAsync runs first, while the channel can still reach the server. The channel handlers
        /// are removed before Disconnect, so this class does not raise Disconnected for a
        /// disconnect the caller asked for.
        /// </summary>
        public async Task DisconnectAsync()
        {
            await ExitAsync().ConfigureAwait(false);
            channelClient.Disconnected -= ChannelClient_Disconnected;
            channelClient.Connected -= ChannelClient_Connected;

            channelClient?.Disconnect();
        }

        private void HandleProjectConfigurationChanged(object sender, ProjectRegistrationChangedEventArgs e)
        {
            // Removing a registration also drops the runtime control with the same name and
            // runtime version. Causes other than the three listed are ignored.
            switch (e.Cause)
            {
                case ProjectRegistrationChangeCause.Added:
                case ProjectRegistrationChangeCause.Changed:
                    ProjectRegistrations.AddOrUpdate(e.Registration);
                    break;
                case ProjectRegistrationChangeCause.Removed:
                    ProjectRegistrations.Remove(e.Registration.ProjectName, e.Registration.RuntimeVersion);
                    RuntimeControls.Remove(e.Registration.ProjectName, e.Registration.RuntimeVersion);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reacts only to changes whose type name is RemServerManagerConfiguration. It fetches the
        /// whole configuration again, raises the event with a new object and updates every object
        /// handed out earlier. Errors are swallowed because the handler is async void.
        /// </summary>
        private async void HandleConfigurationChanged(object sender, RemConfigurationChangedEventArgs e)
        {
            try
            {
                if (e.RemTypeName == typeof(RemServerManagerConfiguration).Name)
                {
                    RemServerManagerConfiguration remServerManagerConfiguration = await serverManagerConfigProxy.InvokeAsync(
                        smc => smc.GetServerManagerConfiguration()).ConfigureAwait(false);

                    configurationChanged?.Invoke(this, remServerManagerConfiguration.ToServerManagerConfiguration());

                    foreach (ServerManagerConfiguration configuration in configurations)
                    {
                        configuration.Update(remServerManagerConfiguration);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each call adds the returned object to the configurations list, so it keeps being updated
        /// by HandleConfigurationChanged.
        /// </summary>
        public async Task<ServerManagerConfiguration> GetConfigurationAsync()
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            ServerManagerConfiguration configuration = (await serverManagerConfigProxy.InvokeAsync(smc => smc.GetServerManagerConfiguration()).ConfigureAwait(false)).ToServerManagerConfiguration();
            configurations.Add(configuration);
            return configuration;
        }

        /// <summary>
        /// Reads the current configuration, lets changeAction edit a writable copy, then sends the
        /// whole copy back, including fields the action did not touch.
        /// </summary>
        public async Task ChangeConfigurationAsync(Action<MutableServerManagerConfiguration> changeAction)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            MutableServerManagerConfiguration writableConfig = (await serverManagerConfigProxy.InvokeAsync(smc => smc.GetServerManagerConfiguration()).ConfigureAwait(false)).ToWritableServerManagerConfiguration();
            changeAction.Invoke(writableConfig);
            await serverManagerConfigProxy.InvokeAsync(smc => smc.SetServerManagerConfiguration(writableConfig.ToRemServerManagerConfiguration())).ConfigureAwait(false);
        }

        public async Task<DeviceSettings> GetDeviceSettingsAsync()
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            // InvokeTask is used because GetDeviceSettingsAsync on the deployment service returns
            // a task.
            return (await projectDeploymentProxy.InvokeTask(pd => pd.GetDeviceSettingsAsync()).ConfigureAwait(false)).ToDeviceSettings();
        }

        [Obsolete("This Method is deprecated. Use the Property ProjectRegistrations instead.")]
        public Task<ProjectRegistration[]> GetRegisteredProjectsAsync()
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            // Returns a snapshot of the local cache; no server call is made.
            return Task.FromResult(ProjectRegistrations.ToArray());
        }

        public Task<ProjectRegistration> GetRegisteredProjectAsync(string projectName, string runtimeVersion)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            // Returns null when no registration matches both the name and the runtime version.
            return Task.FromResult(ProjectRegistrations.TryGet(projectName, runtimeVersion, out ProjectRegistration registration) ? registration : null);
        }

        public async Task<RegisterProjectSuccess> RegisterProjectAsync(string vw7FilePath)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            // The file must exist on this machine. For a file such as D:\Work\Demo\Demo.vw7, the
            // registration gets ProjectDirectory D:\Work\Demo and ProjectName Demo.
            if (!File.Exists(vw7FilePath))
            {
                throw new FileNotFoundException("Project file not found on local system. For registering a project on a remote system use another overload of this method.");
            }

            string projectDirectory = Path.GetDirectoryName(vw7FilePath);
            string projectName = Path.GetFileNameWithoutExtension(vw7FilePath);
            var projectChange = new RemProjectRegistration { ProjectDirectory = projectDirectory, ProjectName = projectName };

            return (await projectRegistrationProxy.InvokeAsync(pr => pr.RegisterProject(projectChange)).ConfigureAwait(false)).ToRegisterProjectSuccess();
        }

        private async Task<RegisterProjectSuccess> RegisterProjectAsync(string projectDirectory, string projectName, string executablePath = "")
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            var projectChange = new RemProjectRegistration { ProjectDirectory = projectDirectory, ProjectName = projectName };
            // ExecutablePath is left unset for a null or empty path, so the registration then
            // carries no executable path.
            if (!string.IsNullOrEmpty(executablePath))
            {
                projectChange.ExecutablePath = executablePath;
            }

            return (await projectRegistrationProxy.InvokeAsync(pr => pr.RegisterProject(projectChange)).ConfigureAwait(false)).ToRegisterProjectSuccess();
        }

        /// <summary>
        /// Both sub paths are resolved to absolute paths on the target by the deployment service.
        /// Without an executable directory, executablePath stays empty and is not sent.
        /// </summary>
        public async Task<RegisterProjectSuccess> RegisterProjectAsync(string projectName, RemoteSearchSubPath remoteProjectSubPath, RemoteSearchSubPath executableDirectory = null)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            string absoluteProjectPath = await projectDeploymentProxy.InvokeTask(pd => pd.GetAbsolutePathAsync(remoteProjectSubPath.ToRemPath())).ConfigureAwait(false);
            string executablePath = string.Empty;
            if (executableDirectory != null)
            {
                executablePath = await projectDeploymentProxy.InvokeTask(pd => pd.GetAbsolutePathAsync(executableDirectory.ToRemPath())).ConfigureAwait(false);
            }
            return await RegisterProjectAsync(absoluteProjectPath, projectName, executablePath).ConfigureAwait(false);
        }

        public async Task<bool> UnregisterProjectAsync(string projectName, string runtimeVersion)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            // True only for UnregisterProjectSuccess.Succeeded. Every other result maps to false.
            return await projectRegistrationProxy.InvokeAsync(pr => pr.UnregisterProject(projectName, runtimeVersion)).ConfigureAwait(false)
                == UnregisterProjectSuccess.Succeeded;
        }

        public async Task<RegisterProjectSuccess> ChangeProjectRegistrationAsync(string projectName, string runtimeVersion, Action<MutableProjectRegistration> changeAction)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            RemRegisteredProjectConfiguration projectRegistration = await projectRegistrationProxy.InvokeAsync(pr => pr.GetProjectConfiguration(projectName, runtimeVersion)).ConfigureAwait(false);
            // An unknown name and runtime version pair returns ProjectDoesNotExist without calling
            // changeAction.
            if (projectRegistration == null)
            {
                return RegisterProjectSuccess.ProjectDoesNotExist;
            }
            MutableProjectRegistration mutableRegistration = projectRegistration.ToMutableProjectRegistration();
            changeAction.Invoke(mutableRegistration);
            // The edited copy is sent through RegisterProject, which both creates and updates
            // registrations.
            return (await projectRegistrationProxy.InvokeAsync(pr => pr.RegisterProject(mutableRegistration.ToRemProjectRegistration())).ConfigureAwait(false)).ToRegisterProjectSuccess();
        }

        public Task<RuntimeControl> GetRuntimeControlAsync(string projectName, string runtimeVersion)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }
            // When the server requires authentication, a user must be logged in. Without
            // authentication the check passes.
            if (IsAuthentificationRequired && !IsAuthorized)
            {
                throw new InvalidOperationException("Server Manager requires authorization. A valid user must be be logged in.");
            }

            // Reads the local cache and returns null when no runtime project matches.
            return Task.FromResult(RuntimeControls.TryGet(projectName, runtimeVersion, out RuntimeControl runtimeControl) ? runtimeControl : null);
        }

        public async Task<WebGatewayControl> GetWebGatewayControlAsync()
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }
            if (IsAuthentificationRequired && !IsAuthorized)
            {
                throw new InvalidOperationException("Server Manager requires authorization. A valid user must be be logged in.");
            }

            // Builds a new WebGatewayControl on each call around the configuration proxy's
            // interface.
            return new WebGatewayControl(channelClient, await serverManagerConfigProxy.GetInterfaceAsync().ConfigureAwait(false), traceSource);
        }

        public async Task<WebServerControl> GetWebServerControlAsync(CancellationToken ct = default)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }
            if (IsAuthentificationRequired && !IsAuthorized)
            {
                throw new InvalidOperationException("Server Manager requires authorization. A valid user must be be logged in.");
            }
            // The URI carries the contract version, so a web host service registered under another
            // version counts as missing.
            if (channelClient.RegisteredChannels.All(ci => ci.ChannelUri != WebHostServiceUri))
            {
                throw new InvalidOperationException("No web server available on target system");
            }

            return new WebServerControl(await webHostServiceProxy.GetInterfaceAsync(ct));
        }

        public async Task<ServicesManager> GetServicesManagerAsync(CancellationToken ct = default)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }
            if (IsAuthentificationRequired && !IsAuthorized)
            {
                throw new InvalidOperationException("Server Manager requires authorization. A valid user must be be logged in.");
            }
            var channelInfoArray = channelClient.RegisteredChannels;
            // Same check as for the web server: the exact versioned ServicesManager URI must be
            // among the channels the target registered.
            if (channelInfoArray.All(ci => ci.ChannelUri != ServicesManagerUri))
            {
                throw new InvalidOperationException("No services manager available on target system");
            }

            return new ServicesManager(await servicesManagerProxy.GetInterfaceAsync(ct));
        }

        public async Task<ProjectDeploymentControl> GetProjectDeploymentControlAsync()
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }
            if (IsAuthentificationRequired && !IsAuthorized)
            {
                throw new InvalidOperationException("Server Manager requires authorization. A valid user must be be logged in.");
            }

            return new ProjectDeploymentControl(await projectDeploymentProxy.GetInterfaceAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Checks the connection only; unlike the other control getters it does not check
        /// authorization.
        /// </summary>
        public async Task<ProjectServerConfigurationControl> GetProjectServerConfigurationControlAsync()
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            return new ProjectServerConfigurationControl(await projectServerConfigProxy.GetInterfaceAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Makes no connection check of its own and goes straight through the configuration proxy.
        /// </summary>
        public async Task<RemoteProjectsSearchDirectoryConfiguration> GetProjectsSearchDirectoryConfigurationAsync()
        {
            return (await serverManagerConfigProxy.InvokeAsync(smc => smc.GetProjectsSearchDirectoryConfiguration()).ConfigureAwait(false)).ToRemoteProjectsSearchDirectoryConfiguration();
        }

        public async Task<SpecialFolderValue[]> GetEnvironmentDirectoriesAsync()
        {
            // Calls through the IServerConfiguration interface of the configuration proxy and
            // converts each returned entry.
            return (await serverManagerConfigProxy.InvokeAsync(smc => ((IServerConfiguration)smc).GetEnvironmentDirectories()).ConfigureAwait(false)).Select(r => r.ToGetEnvironmentDirectories()).ToArray();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ProjectRegistration GetCurrentDebugProject()
        {
            // Returns null when no project-server registration is the debug project.
            // SingleOrDefault throws InvalidOperationException when more than one is.
            return ProjectRegistrations.SingleOrDefault(p => p.HostHandling == ProjectHostHandling.ProjectServer && p.IsDebugProject);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task ChangeDebugProjectAsync(ProjectRegistration projectRegistration)
        {
            // The current debug project is reset before the new one is set. Passing null only
            // clears it, and passing the current one resets it and then sets it again.
            ProjectRegistration currentDebugProject = GetCurrentDebugProject();
            if (currentDebugProject != null)
            {
                await currentDebugProject.ResetDebugProjectAsync().ConfigureAwait(false);
            }

            if (projectRegistration != null)
            {
                await projectRegistration.SetAsDebugProjectAsync().ConfigureAwait(false);
            }
        }

        public Task<TraceEventsControl> GetTraceEventControlAsync(CancellationToken cancellation = default)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Not connected to Server Manager");
            }

            // Every call returns the same lazily created TraceEventsControl. The connection is
            // checked on each call.
            return traceEventsControl.GetValueAsync(cancellation);
        }

        TService IProxyStubServices.CreateServiceStub<TService>(TService serviceInstance, string name)
        {
            // Binds the stub to the channel current at call time and returns the same service
            // instance.
            StubBuilder.CreateStub(serviceInstance, name).Initialize(channelClient);
            return serviceInstance;
        }

        ProxyManager<TService> IProxyStubServices.CreateServiceProxy<TService>(string name)
        {
            // The new manager is bound to the current channel but is not part of ProxyManagers, so
            // a later ConnectAsync does not attach it to the new channel.
            ProxyManager<TService> proxy = new ProxyManager<TService>();
            proxy.Attach(channelClient);
            return proxy;
        }
    }
}
