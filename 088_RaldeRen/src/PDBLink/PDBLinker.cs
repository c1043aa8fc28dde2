/*
 * Starts and stops a client's connections to one or more runtime servers, and routes remote-object
 * calls to them. StartAsync validates and completes the settings, obtains the project
 * configuration and records the caller's synchronization context. InternalStartAsync then builds
 * either a single in-process proxy or one remote or redundant proxy per selected server
 * configuration into runtimeProxies, and starts them all in parallel with retries. Each server's
 * license answer decides whether its start counts as a success, and a demo answer arms a timer
 * thread that later posts a shutdown. ShutdownAsync cancels a pending start and then shuts down,
 * detaches and disposes the proxies, while connection loss and recovery are reported through
 * SystemConnectionEvent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RuntimeManagement;
using NLog;

namespace RaldeRen.PDBLink
{
    public partial class PDBLinker : IPDBLinkRun, IPDBLinkBase, IPDBLinkEvents, IPDBLinkEventForwarder
    {
        #region Private members

        /// <summary>
        /// Set by OpenProjectFileAsync and handed to the in-process server proxy.
        /// EnsureSingleInstanceApplication refuses to run while it is still null.
        /// </summary>
        private ProjectFile projectFile;
        /// <summary>
        /// Passed to the in-process server proxy along with projectFile, but only when the project
        /// file type is not Mdb.
        /// </summary>
        private RuntimeObjectFile runtimeObjectFile;
        private AsyncChannelClient Client;
        /// <summary>
        /// Created in InternalStartAsync, and every server connection attempt goes through it.
        /// ShutdownInternalAsync disposes it and sets it back to null.
        /// </summary>
        private LocalServerManagerProxy localServerManagerProxy;
        /// <summary>
        /// Named mutex kept as a field so it stays alive for the lifetime of this instance and
        /// keeps signalling a running instance of the project.
        /// </summary>
        private Mutex mutex;
        /// <summary>
        /// Holds at most one demo timer thread. StartDemoThread returns early while it is set, and
        /// shutdown clears it after aborting.
        /// </summary>
        private Thread demoThread;

        private const string ALARM_FILEMANAGER_CONFIG = CustomModuleConstants.IMPERSONATEDNETWORKSHARES_MODULE_NAME;
        private const string LOG_FILEMANAGER_CONFIG = CustomModuleConstants.IMPERSONATEDNETWORKSHARES_MODULE_NAME;

        /// <summary>
        /// Set during startup when the configuration's access mode is Viewer.
        /// </summary>
        bool m_bViewer;
        /// <summary>
        /// Combined task over all per-server start tasks. ShutdownAsync checks whether it is still
        /// running to decide whether to cancel the start.
        /// </summary>
        Task<bool[]> startTask;
        /// <summary>
        /// Captured in StartAsync from the calling thread when a context exists and the project is
        /// not a web project. m_bNoSyncContext marks the opposite case.
        /// </summary>
        SynchronizationContext m_SyncContext;
        bool m_bNoSyncContext;
        ResourceManager m_DialogTexts;

        /// <summary>
        /// Makes a second ShutdownAsync call fail. InternalStartAsync resets it to false just
        /// before it begins connecting to servers.
        /// </summary>
        bool isShutdownRequested;
        #endregion

        #region IPDBLinkRun-members

        /// <summary>
        /// This member and the others below resolve the server by name through
        /// CallRemoteObjectFunction. An unknown server, a server without remote-object support, or
        /// a throwing call yields the default value instead of an exception.
        /// </summary>
        public ChannelClient GetChannelClient(string serverName)
        {
            return CallRemoteObjectFunction(serverName, (server => server.GetChannelClient()));
        }

        public T GetRemoteObject<T>(string serverName, string name, bool fromServer)
        {
            return CallRemoteObjectFunction(serverName, server => server.GetRemoteObject<T>(name, fromServer));
        }

        /// <summary>
        /// Only exceptions thrown while obtaining the task are caught, and a task that faults later
        /// is returned as is. On failure the returned Task itself is null, so callers must check it
        /// before awaiting.
        /// </summary>
        public Task<T> GetRemoteObjectAsync<T>(string serverName, string name, bool fromServer)
        {
            return CallRemoteObjectFunction(serverName, server => server.GetRemoteObjectAsync<T>(name, fromServer));
        }

        public object RegisterRemoteObject<T>(T serverObject, string serverName, string name)
        {
            return CallRemoteObjectFunction(serverName, server => server.RegisterRemoteObject(serverObject, name));
        }

        public void UnregisterRemoteObject<T>(T serverObject, string serverName)
        {
            // The value returned by the server call is discarded.
            CallRemoteObjectFunction(serverName, server => server.UnregisterRemoteObject(serverObject));
        }

        public string[] GetRemoteObjectNames<T>(string serverName, bool fromServer)
        {
            return CallRemoteObjectFunction(serverName, server => server.GetRemoteObjectNames<T>(fromServer));
        }

        /// <summary>
        /// Looks up the proxy by alias and runs the delegate against it only when the proxy
        /// implements IRemoteObject. Failures become default(T) after logging or after
        /// HandleRuntimeException, so none of the public wrappers throw.
        /// </summary>
        private T CallRemoteObjectFunction<T>(string serverAlias, Func<IRemoteObject, T> function)
        {
            var serverProxy = GetServer(serverAlias);
            // A null proxy also fails this type test, so missing and unsuitable servers share this
            // early return.
            if (!(serverProxy is IRemoteObject remoteServer))
            {
                // A missing server is returned quietly, and only a connection of the wrong kind is
                // logged.
                if (serverProxy != null)
                {
                    SystemLog(PDBEventSource._CsPDBLink, LogLevel.Error, "The server connection '" + serverAlias + "' does not support remote objects");
                }
                return default;
            }
            try
            {
                return function(remoteServer);
            }
            catch (Exception ex)
            {
                // The delegate's method name is passed as the operation name, so the handler can
                // tell which remote call failed.
                HandleRuntimeException(serverProxy, function.Method.Name, ex);
                return default;
            }
        }

        #endregion

        #region IPdbLinkRun (start)

        /// <summary>
        /// Starts the runtime with the given settings.
        /// </summary>
        /// <param name="settings">The settings</param>
        /// <returns>Returns a result object that indicates wether teh runtime was started successfully or failed</returns>
        public async Task<StartResult> StartAsync(ClientSettings settings)
        {
            // Validation runs before Settings is assigned, so rejected settings never replace the
            // current ones. Accepted settings may have had their directories filled in by the
            // validation.
            try
            {
                ValidateClientSettings(settings);
                this.Settings = settings;
            }
            catch
            {
                return StartResult.InvalidClientSettings;
            }

            // The result may be null; InternalStartAsync then takes its no-configuration path and
            // reports NoServerConfiguration.
            var configuration = await this.OpenProjectFilesAsync();
            // This check runs after the await above, which does not use ConfigureAwait(false) and
            // so resumes on the caller's context, so Current still reflects the caller. Web
            // projects never keep a context, even when one exists.
            if (this.IsWebProject || SynchronizationContext.Current == null)
            {
                m_bNoSyncContext = true;
            }
            else
            {
                m_SyncContext = SynchronizationContext.Current;
            }
            return await this.InternalStartAsync(configuration);
        }

        /// <summary>
        /// Starts the runtime with the given settings and configuration.
        /// </summary>
        /// <param name="settings">The settings</param>
        /// <param name="config">The configuration</param>
        /// <remarks>
        /// This methods uses the given client configuration to start the runtime. If no configuration is set, the configuration is loaded.
        /// </remarks>
        public async Task<StartResult> StartAsync(ClientSettings settings, ClientConfig config)
        {
            try
            {
                ValidateClientSettings(settings);
                this.Settings = settings;
            }
            catch
            {
                return StartResult.InvalidClientSettings;
            }
            // A null config falls back to loading the project files, matching the single-argument
            // overload.
            config = config ?? await this.OpenProjectFilesAsync();
            // Same context handling as the single-argument overload: the await above resumes on
            // the caller's context, so Current describes the caller.
            if (this.IsWebProject || SynchronizationContext.Current == null)
            {
                m_bNoSyncContext = true;
            }
            else
            {
                m_SyncContext = SynchronizationContext.Current;
            }
            return await this.InternalStartAsync(config);
        }

        #endregion

        #region Project file loading
        /// <summary>
        /// Extracts the project file from project file model resource.
        /// Support for this removed!
        /// </summary>
        private string ExtractProjectFileFromResource(string clientProjectPath, string projectName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Opens the project file async.
        /// </summary>
        /// <param name="clientProjectFilePath">The client project file path.</param>
        private async Task OpenProjectFileAsync(string clientProjectFilePath)
        {
            // An unknown type is detected from the file and written back into Settings. Later
            // steps, such as the Mdb check in InternalStartAsync, then see the real type.
            if (Settings.ProjectFileType == ProjectFileType.Unknown)
            {
                try
                {
                    Settings.ProjectFileType = ProjectFileInfo.GetProjectFileType(clientProjectFilePath);
                }
                catch (Exception ex)
                {
                    SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal,
                        "Cannot determine type of project file (" + clientProjectFilePath + "), project start canceled, error: " +
                        ex.Message);

                    // The failure is logged as fatal and rethrown unchanged, so the start stops
                    // with the original exception.
                    throw;
                }
            }

            // Handle project file types that can be load with ProjectFileModel
            if (Settings.ProjectFileType == ProjectFileType.XmlProjectFile)
            {
                try
                {
                    this.projectFile = await ProjectFileFactory.CreateProjectFileAsync(clientProjectFilePath).ConfigureAwait(false);

                    // Includes are merged into the same object before the method returns, so later
                    // users of projectFile see the merged model.
                    await projectFile.MergeIncludesAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal,
                        "Cannot load project file (" + clientProjectFilePath + "), project start canceled, error: " +
                        ex.Message);

                    throw;
                }
            }
            // Handle other project file types
            else
            {
                // Every type other than XmlProjectFile ends up here. LoadSpecificProjectFile
                // throws for anything except Mdb on Windows.
                this.projectFile = LoadSpecificProjectFile(Settings.ProjectFileType, clientProjectFilePath);   
            }
        }

        /// <summary>
        /// Load a specific project file
        /// </summary>
        /// <param name="projectFileType">Type of the project file.</param>
        /// <param name="clientProjectFilePath">The client project file path.</param>
        /// <exception cref="System.NotSupportedException">$"ProjectFileType '{projectFileType}' is not supported</exception>
        private ProjectFile LoadSpecificProjectFile(ProjectFileType projectFileType, string clientProjectFilePath)
        {
            // Mdb project files are only handled on Windows; on any other platform even Mdb falls
            // into the unsupported branch.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && projectFileType == ProjectFileType.Mdb)
            {
                try
                {
                    // Load ProjectFileModel.Mdb module into cureent app domain and use
                    var gerParserFactoryMethod = Assembly.LoadFrom(Path.Combine(Settings.SystemAssemblyDirectory, "SybeRen.ProjectFileFactory.Mdb.dll"))
                        .GetType("RaldeRen.ProjectFileModel.Mdb.ProjectFileFactoryMdb")
                        ?.GetMethod("CreateSingleClientProjectFileFactory");
                    // The factory is found by reflection: the assembly is loaded from
                    // Settings.SystemAssemblyDirectory and a static parameterless method is
                    // invoked. If the type or method is not found, the null-conditional chain
                    // yields null and the method returns null instead of throwing.
                    var projectFileFactory = (ProjectFileFactory) gerParserFactoryMethod?.Invoke(null, null);

                    return projectFileFactory?.LoadProjectFile(clientProjectFilePath);
                }
                catch (Exception ex)
                {
                    SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal,
                        "Cannot load mdb project file (" + clientProjectFilePath + "), project start canceled, error: " +
                        ex.Message);

                    throw;
                }
            }
            else
            {
                // The reason is logged before throwing, so it reaches the system log even if a
                // caller swallows the exception.
                SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal,
                    $"The type '{projectFileType}' of the project file ({clientProjectFilePath}) is not supported, project start canceled.");
                throw new NotSupportedException($"The type '{projectFileType}' of the project file ({clientProjectFilePath}) is not supported");
            }
        }
        #endregion

        #region Start helper

        /// <summary>
        /// Completes the settings in place. Example: with ProjectName "P", RaldeRenMainDirectory
        /// empty and ProjectDirectory "/app/p", the main directory becomes "/app/p"; if
        /// ProjectDirectory were also empty, it throws. The main directory is derived before
        /// ProjectDirectory is defaulted to ApplicationDirectory, so that fallback never feeds the
        /// main directory. A null settings object also throws on the first access, which StartAsync
        /// reports as invalid settings.
        /// </summary>
        private static void ValidateClientSettings(ClientSettings settings)
        {
            // Invalid settings throw here, and StartAsync turns that into StartResult.InvalidClientSettings.
            if (string.IsNullOrEmpty(settings.ProjectName))
            {
                throw new NullReferenceException("settings.ProjectName");
            }

            if (string.IsNullOrEmpty(settings.RaldeRenMainDirectory))
            {
                if (string.IsNullOrEmpty(settings.ProjectDirectory))
                {
                    throw new NullReferenceException("settings.RaldeRenMainDirectory");
                }
                settings.RaldeRenMainDirectory = settings.ProjectDirectory;
            }

            if (string.IsNullOrEmpty(settings.ProjectDirectory))
            {
                settings.ProjectDirectory = settings.ApplicationDirectory;
            }
        }

        /// <summary>
        /// Splits a path into its segments and searches (in reverse) for the project file.
        /// </summary>
        /// <param name="projectDir">The start path</param>
        /// <returns>The path to the project file or null, if not project file was found</returns>
        private string FindProjectFileInDirectoryTree(string projectDir)
        {
            // Walks from projectDir towards the root and, at each level, checks for ProjectName
            // plus ".VW7". Example: starting at "/a/b/c" with the file in "/a", it checks
            // "/a/b/c", then "/a/b", then "/a", sets Settings.ProjectDirectory to "/a" and returns
            // the path. At the root, GetParent yields null, the loop ends and the method returns
            // null.
            do
            {
                string currentProjectFileName = Path.Combine(projectDir, Settings.ProjectName + ".VW7");
                if (File.Exists(currentProjectFileName))
                {
                    Settings.ProjectDirectory = projectDir;
                    return currentProjectFileName;
                }
                // Go up in directory tree
                var parent = Directory.GetParent(projectDir)?.FullName;
                projectDir = parent;
            } while (projectDir != null);
            return null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets action to perform before the custom server modules are started
        /// </summary>
        public Action<CustomServerComponent[]> OnCreateCustomServerModulesAction { get; set; }
        /// <summary>
        /// Gets the settings.
        /// </summary>
        public ClientSettings Settings { get; private set; }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public ClientConfig Configuration { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is single project.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is single project; otherwise, <c>false</c>.
        /// </value>
        internal bool IsSingleProject => Configuration?.Parent?.GlobalConfig?.ProjectType.ToLowerInvariant() == "single" ||
                                         Configuration?.Parent?.GlobalConfig?.ProjectType.ToLowerInvariant() == "singleshell";

        /// <summary>
        /// Gets a value indicating whether [run single as client server].
        /// </summary>
        /// <value>
        /// <c>true</c> if [run single as client server]; otherwise, <c>false</c>.
        /// </value>
        internal bool RunSingleAsClientServer
        {
            // Either the settings or the loaded configuration can force client-server mode. Before
            // both exist, the property reports false.
            get
            {
                ClientConfig clientConfig = Configuration;
                if (Settings != null && clientConfig != null)
                {
                    return Settings.RunSingleAsClientServer || clientConfig.RunSingleAsClientServer;
                }
                return false;
            }
        }
        #endregion

        #region Startup
        /// <summary>
        /// Order matters here. Configuration is set first, with an empty ClientConfig when none was
        /// given, then the single-instance check, client information and server selection follow.
        /// Proxies are created before the no-configuration exit, so even that path leaves a proxy
        /// in runtimeProxies.
        /// </summary>
        private async Task<StartResult> InternalStartAsync(ClientConfig config) 
        {
            // Recorded before the substitution below, because Configuration is never null
            // afterwards.
            bool noConfig = config == null;
            this.Configuration = config ?? new ClientConfig();

            // EnsureSingleInstanceApplication can end the whole process when another instance
            // already holds the mutex.
            if (this.Configuration.SingleInstanceApplication || IsSingleProject)
            {
                EnsureSingleInstanceApplication();
            }
            // AutoDetect was treated like Viewer here; the project model's ClientAccessMode (102)
            // has no AutoDetect, so only Viewer is checked.
            if (this.Configuration.ClientAccessMode == ClientAccessMode.Viewer)
            {
                m_bViewer = true;
            }
            this.Settings.InitializeClientInformation(this.Configuration.ClientAccessMode);
            Settings.CurrentLcid = Configuration.CurrentLcid;

            // With MultipleServerEnabled, every enabled config is used; otherwise only the enabled
            // one named DefaultServerName is used. Example: A and B enabled, C disabled, default
            // "B" gives [A, B] in multi-server mode and [B] otherwise.
            CurrentServerProjectConfig = (Configuration.MultipleServerEnabled
                    ? Configuration.ServerProjectConfigs.Where(svr => svr.Enabled)
                    : Configuration.ServerProjectConfigs.Where(svr => svr.Enabled && svr.Name == Configuration.DefaultServerName)).ToArray();

            // When nothing matches, a fallback config named after DefaultServerName is created. In
            // the remote branch below it passes through CheckServerConfig again, which fills in
            // its ServerProjectName.
            if (CurrentServerProjectConfig.Length == 0)
            {
                CurrentServerProjectConfig = new[] { CheckServerConfig(null) };
            }

            try
            {
                // The shutdown callback is raised through InvokeSynchronized, so
                // SystemShutdownRequestedEvent handlers run the same way as the other events of
                // this class.
                this.localServerManagerProxy = new LocalServerManagerProxy(Settings, Settings.GetClientAppUri(Configuration))
                {
                    OnShutdownAction = () =>
                     {
                         InvokeSynchronized(() =>
                         {
                             SystemShutdownRequestedEvent?.Invoke(this, PDBSystemShutdownEventArgs.Empty);
                         });
                     }
                };
                bool[] results;
                // Without a configuration, or for a single project not forced into client-server
                // mode, only the first selected config gets one in-process proxy and any further
                // entries are ignored.
                if (noConfig || (IsSingleProject && !RunSingleAsClientServer))
                {
                    var servConfig = CurrentServerProjectConfig.FirstOrDefault();
                    ServerProxyInProc serverProxy;
                    // Mdb projects use the constructor without runtimeObjectFile.
                    if (Settings.ProjectFileType == ProjectFileType.Mdb)
                    {
                        serverProxy = new ServerProxyInProc(Settings, servConfig, projectFile);
                    }
                    else
                    {
                        serverProxy = new ServerProxyInProc(Settings, servConfig, projectFile, runtimeObjectFile);
                    }

                    runtimeProxies.Add(serverProxy);
                }
                else
                {
                    // One proxy per selected config, and HandleSystemStarted is called right after
                    // each proxy is added.
                    foreach (var servConfig in CurrentServerProjectConfig)
                    {
                        CheckServerConfig(servConfig);

                        IRemoteServerProxy serverProxy;
                        if (servConfig.IsRedundancyEnabled())
                        {
                            // The cast requires a config that reports redundancy to actually be a
                            // RedundancyServerProjectConfig. Otherwise the InvalidCastException
                            // reaches the outer catch and the result is ExceptionStartingServer.
                            serverProxy = new ServerProxyRedundancy(Settings, (RedundancyServerProjectConfig)servConfig);
                        }
                        else
                        {
                            serverProxy = new ServerProxyRemote(Settings, servConfig);
                        }

                        runtimeProxies.Add(serverProxy);
                        serverProxy.HandleSystemStarted();
                    }
                }

                
                // Checked only after the proxies exist. The logged path joins the directory and
                // file name with a backslash.
                if (noConfig)
                {
                    SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal, 
                        "Cannot find projectfile (" + Settings.ProjectDirectory + "\\" + Settings.ProjectName + ".VW7). Projectstart canceled!");
                    return StartResult.NoServerConfiguration;
                }

                isShutdownRequested = false;
                // Not awaited: the local manager connection runs alongside the server starts, and
                // a failure is only logged through the OnlyOnFaulted continuation.
                localServerManagerProxy.ConnectToLocalChannelManagerAsync(startTaskCancellationTokenSource.Token).ContinueWith(x => SystemLog(PDBEventSource._CsPDBLink, LogLevel.Error, $"Error on connecting to local ServerManager. Exception: {x.Exception}"), TaskContinuationOptions.OnlyOnFaulted);
                // Stored in the field so ShutdownAsync can tell whether starting is still in
                // progress.
                this.startTask = Task.WhenAll(StartAllServersAsync(localServerManagerProxy, startTaskCancellationTokenSource.Token));
                results = await this.startTask.ConfigureAwait(false);
                // One running server is enough for success. Example: with three servers and
                // results [true, false, true], it logs "Running: 2/3 servers" and returns
                // Succeeded.
                if (results.Any(r => r))
                {
                    if (results.All(r => r))
                    {
                        SystemLog(PDBEventSource._CsPDBLink, LogLevel.Info, "All servers started successfully, InitReady");
                    }
                    else
                    {
                        SystemLog(PDBEventSource._CsPDBLink, LogLevel.Info, $"System partially started. Running: {results.Count(t => t)}/{results.Length} servers");
                    }
                    return StartResult.Succeeded;
                }
                // When every server failed without cancellation, the proxies are shut down here.
                // When cancellation was requested, shutdown is left to the ShutdownAsync call that
                // cancelled, and the method falls through to the final return.
                if (!startTaskCancellationTokenSource.IsCancellationRequested)
                {
                    await ShutdownInternalAsync().ConfigureAwait(false);
                    return StartResult.ExceptionStartingServer;
                }
            }
            catch
            {
                // Any exception, including a fault or cancellation surfacing from a start task
                // through Task.WhenAll, returns ExceptionStartingServer.
                return StartResult.ExceptionStartingServer;
            }
            return StartResult.Succeeded;
        }

        /// <summary>
        /// Detects if an instance of <paramref name="projectFile"/> is already running and allow to switch focus to running instance
        /// </summary>
        public void EnsureSingleInstanceApplication()
        {
            // Requires the project file to be loaded first.
            if (projectFile == null)
            {
                throw new InvalidOperationException($"{nameof(projectFile)} is not set to an instance of an object");
            }

            var mutexCreated = false;
            // The name combines project name and version, so different versions of the same
            // project do not block each other. The "Local\\" prefix scopes the mutex to the
            // current session.
            var mutexName = "Local\\" + Settings.ProjectName + Settings.ProjectVersion;

            try
            {
                // If creating the mutex throws, mutexCreated stays false, and the instance is
                // treated as already running.
                mutex = new Mutex(false, mutexName, out mutexCreated);
            }
            catch
            {
                // ignored
            }

            // Every other process with the same executable name is brought to the front, not just
            // those running this project, and then this process exits with code 0.
            if (!mutexCreated)
            {
                var current = Process.GetCurrentProcess();
                foreach (var process in Process.GetProcessesByName(current.ProcessName).Where(p => p != current))
                {
                    NativeMethods.BringProcessToFront(process);
                }
                Environment.Exit(0);
                return;
            }
        }
        #endregion

        #region Server Handling

        /// <summary>
        /// Gets the current server project configuration.
        /// </summary>
        /// <value>
        /// The current server project configuration.
        /// </value>
        public ServerProjectConfig[] CurrentServerProjectConfig { get; private set; }

        /// <summary>
        /// Starts the servers asynchronous and returns an array of <see cref="Task"/>.
        /// </summary>
        /// <param name="lsmp">The Local server manager proxy.</param>
        /// <param name="ct">The ct.</param>
        /// <returns>
        /// Array of tasks of server start tasks
        /// </returns>
        private Task<bool>[] StartAllServersAsync(LocalServerManagerProxy lsmp, CancellationToken ct)
        {
            // One Task.Run per proxy, each with its own retry loop. A negative ConnectionAttempts
            // never reaches zero through decrementing, so it retries until cancelled, which the
            // log text reports as unlimited.
            return runtimeProxies.Select(pro => Task.Run(async () =>
            {
                TimeSpan timeout = pro.Configuration.ConnectionTimeout;
                int attempts = pro.Configuration.ConnectionAttempts;
                while (attempts != 0 && !ct.IsCancellationRequested)
                {
                    // Each attempt is bounded by both the outer token and a fresh timeout, so one
                    // slow connection attempt cannot exceed ConnectionTimeout.
                    var cts = CancellationTokenSource.CreateLinkedTokenSource(ct, new CancellationTokenSource(timeout).Token);
                    bool connect;
                    try
                    {
                        connect = await pro.CreateRuntimeConnectionAsync(lsmp, cts.Token).ConfigureAwait(false);
                    }
                    catch (Exception)
                    {
                        // A throwing connection attempt is logged and retried at once, without the
                        // delay used after an unsuccessful start.
                        SystemLog(PDBEventSource.Connection, LogLevel.Error,
                            "Connection can not be established. Check the physical connection, IP/Port and the firewall settings. " +
                            $"Server: {pro.Configuration.ServerMachine}, Port: {pro.Configuration.ServerPort}, Timeout: {timeout.TotalSeconds} s, " +
                            (attempts < 0 ? "unlimited Attempts left" : $"Attempt {pro.Configuration.ConnectionAttempts}, {attempts} Attempts left"));
                        attempts--;
                        continue;
                    }

                    // If connection is available
                    if (connect)
                    {
                        // try to start server
                        if (await this.StartServerAsync(pro, ct).ConfigureAwait(false))
                        {
                            SystemLog(PDBEventSource.Connection, LogLevel.Info,
                                $"... server {pro.Configuration.ServerProjectName} on machine {pro.Configuration.ServerMachine} started, success: {true}");
                            // Reconnect and disconnect handlers are attached only after a
                            // successful start, and only for remote proxies.
                            if (pro is IRemoteServerProxy rsp)
                            {
                                rsp.Reconnected += serverProxy_Reconnected;
                                rsp.Disconnected += serverProxy_Disconnected;
                            }

                            return true;
                        }
                    }
                    // Handle error while on server start
                    SystemLog(PDBEventSource.Connection, LogLevel.Error, "Cannot load server project. Name: " +
                                                                                                     pro.Configuration.ServerProjectName + ", Machine: " +
                                                                                                     pro.Configuration.ServerMachine);
                    // only wait when perform more conection attempts
                    if (attempts > 1 || attempts < 0)
                    {
                        await Task.Delay(timeout, ct).ConfigureAwait(false);
                    }
                    attempts--;
                }
                return false;
            }, ct)).ToArray();
        }

        /// <summary>
        /// Starts the server and returns true if success othwise false.
        /// </summary>
        /// <param name="remServer">The remote server.</param>
        private async Task<bool> StartServerAsync(IServerProxy remServer, CancellationToken ct)
        {
            if (remServer is IRemoteServerProxy rsp)
            {
                SystemLog(PDBEventSource.Connection, LogLevel.Info,
                    $"Trying to connect to server: {rsp.ServerMachine}, port: {rsp.ServerPort}");
            }
            // A missing proxy or server connection throws instead of returning false.
            if (remServer?.Server == null)
            {
                throw new NullReferenceException("Server Connection ist not set to an instance.");
            }
            SystemLog(PDBEventSource._CsPDBLink, LogLevel.Info, "Starting server " + remServer.Configuration.ServerProjectName + " ...");
            var startResult = await remServer.Server.StartServerAsync(Settings.GetClientInformation()).ConfigureAwait(false);
            // Runtime events are attached whatever the start result, and before the cancellation
            // check. A start that is then cancelled or rejected stays attached until
            // DetachFromRuntimeEvents runs on disconnect or shutdown.
            remServer.AttachToRuntimeEvents(this);
            // Cancellation is only observed after the server call returns, so a server can already
            // be started when this throws.
            ct.ThrowIfCancellationRequested();
            return HandleStartServerProjectOperationResult(startResult);
        }

        /// <summary>
        /// Maps the server's answer to a yes/no start outcome and logs why a start was refused. A
        /// null answer and unknown failure codes are treated as refusal.
        /// </summary>
        private bool HandleStartServerProjectOperationResult(RemProjectStartInfo result)
        {
            if (result == null)
            {
                SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal, "Cannot start server project, please check RaldeRen-Manager diagnostics");
                return false;
            }
            
            if (result.Success != RemStartServerSuccess.Ok)
            {
                switch (result.Success)
                {
                    case RemStartServerSuccess.NoLicense:
                        // License is an int compared against casts of RemLicense; any value not
                        // listed gets the generic dongle message.
                        switch (result.License)
                        {
                            case (int)RemLicense.DevLicenseInvalidOem:
                                SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal, "Development dongle without permission for handle RaldeRen!");
                                break;
                            case (int)RemLicense.DevLicenseTooManyViewers:
                                SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal, "Connecting viewer violates license policies (too many viewers)!");
                                break;
                            case (int)RemLicense.DevLicenseNotallowedClient:
                                SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal, "Connecting client violates license policies (client-server-project or remote-access is not allowed)!");
                                break;
                            case (int)RemLicense.DevLicenseTooManyClients:
                                SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal, "Connecting client violates license policies (too many clients)!");
                                break;
                            default:
                                SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal, "Unknown software protection (dongle) for RaldeRen (is this a RaldeRenStudio, RaldeRen32 dongle?)");
                                break;
                        }
                        return false;
                    case RemStartServerSuccess.DemoRuntime:
                        // Demo answers count as a successful start, but arm a timer of one hour
                        // here and four hours in the next case.
                        StartDemoThread(TimeSpan.FromHours(1), "Demo-mode! Application will terminate within one hour.");
                        return true;
                    case RemStartServerSuccess.DemoDevelopmentRuntime:
                        StartDemoThread(TimeSpan.FromHours(4), "Application runs by four hours in development testmode.");
                        return true;
                    default:
                        SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal, "Cannot start server project, please check RaldeRen-Manager diagnostics");
                        return false;
                }
            }
            SystemLog(PDBEventSource._CsPDBLink, LogLevel.Info, "Valid license received.");
            // Only Ok reaches this line, so it evaluates to true.
            return result.Success == RemStartServerSuccess.Ok;
        }

        private void serverProxy_Disconnected(object sender, EventArgs e)
        {
            if (sender is IServerProxy serverProxy)
            {
                // Non-remote proxies are logged with an empty machine name.
                string machine = sender is IRemoteServerProxy sp ? sp.ServerMachine : string.Empty;
                SystemLog(PDBEventSource.Connection, LogLevel.Error,
                    "Connection to server " + serverProxy.Name + " on machine " + machine + " lost!");
                // Runtime events are detached on loss. A later reconnection attaches them again
                // through StartServerAsync.
                serverProxy.DetachFromRuntimeEvents();
                Fire_SystemConnectionChanged(serverProxy.Name, ConnectionState.Lost, -2);
            }
        }

        /// <summary>
        /// Runs the server start again with the startup token, without awaiting it. The outcome is
        /// only logged and reported from the continuation.
        /// </summary>
        private void serverProxy_Reconnected(object sender, EventArgs e)
        {
            if (sender is IServerProxy serverProxy)
            {
                var remoteServerProxy = sender as IRemoteServerProxy;
                StartServerAsync(serverProxy, startTaskCancellationTokenSource.Token).ContinueWith(t =>
                {
                    // The task is checked for cancellation or fault first, so reading Result
                    // afterwards cannot throw.
                    if (t.IsCanceled || t.IsFaulted)
                    {
                        SystemLog(PDBEventSource.Connection, LogLevel.Fatal,
                            $"Connection can not be established. Check the physical connection, IP / port, and firewall settings: Name: {serverProxy.Name}, Server: {remoteServerProxy?.ServerMachine}, Port: {remoteServerProxy?.ServerPort}");
                        return;
                    }
                    if (t.Result)
                    {
                        SystemLog(PDBEventSource.Connection, LogLevel.Info,
                            "Server " + serverProxy.Name + " on machine " + remoteServerProxy?.ServerMachine + " reconnected");
                        Fire_SystemConnectionChanged(remoteServerProxy.Name, ConnectionState.Connected, -1);
                    }
                    else
                    {
                        SystemLog(PDBEventSource.Connection, LogLevel.Fatal,
                            $"Connection can not be established. Check the physical connection, IP / port, and firewall settings: Name: {serverProxy.Name}, Server: {remoteServerProxy?.ServerMachine}, Port: {remoteServerProxy?.ServerPort}");
                    }
                });
            }
        }

        /// <summary>
        /// Checks the server configuration.
        /// </summary>
        /// <param name="serverConfig">The server configs.</param>
        /// <returns></returns>
        private ServerProjectConfig CheckServerConfig(ServerProjectConfig serverConfig)
        {
            // A null config produces a new one named after DefaultServerName, first defaulting
            // that name in Configuration if it is empty. A given config has its ServerProjectName
            // filled from Settings.ProjectName in place and is returned as the same instance.
            if (serverConfig == null)
            {
                if (string.IsNullOrEmpty(Configuration.DefaultServerName))
                {
                    Configuration.DefaultServerName = ClientConfig.DEFAULT_SERVER_NAME;
                }
                return new ServerProjectConfig()
                {
                    Name = Configuration.DefaultServerName
                };
            }
            if (string.IsNullOrEmpty(serverConfig.ServerProjectName))
            {
                serverConfig.ServerProjectName = Settings.ProjectName;
            }
            return serverConfig;
        }

        #endregion

        #region Demo mode

        /// <summary>
        /// Starts the demo mode thread.
        /// </summary>
        /// <param name="demoTime">The demo time.</param>
        /// <param name="logText">The log text.</param>
        private void StartDemoThread(TimeSpan demoTime, string logText)
        {
            // Only the first demo answer arms a timer. Example: if one server reports a one-hour
            // demo and another later reports the four-hour mode, the one-hour timer stays.
            if (demoThread != null)
            {
                return;
            }

            SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal, logText);
            // Sleeps for the demo time, logs, waits another 10 s so the log can be seen, then
            // posts the shutdown message.
            demoThread = new Thread(obj =>
            {
                Thread.Sleep(demoTime);
                SystemLog(PDBEventSource._CsPDBLink, LogLevel.Fatal, "Testphase terminated, system shuts down.");

                Thread.Sleep(TimeSpan.FromSeconds(10));
                NativeMethods.PostShutdownMessage();
            })
            {
                // As a background thread it does not keep the process alive on its own.
                IsBackground = true,
            };
            demoThread.Start();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Initiates a shutdown of all servers.
        /// </summary>
        public Task ShutdownAsync()
        {
            // A repeated call returns a faulted task instead of throwing synchronously.
            if (isShutdownRequested)
            {
                return Task.FromException(new InvalidOperationException("shutdown already in progress"));
            }
            isShutdownRequested = true;
            // Cancelling a running start makes InternalStartAsync skip its own shutdown, so only
            // this call shuts the proxies down.
            if (this.startTask != null && !this.startTask.IsCompleted)
            {
                // Cancel server starting procedure
                this.startTaskCancellationTokenSource.Cancel();
            }
            return ShutdownInternalAsync();
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        private async Task ShutdownInternalAsync()
        {
            // The demo timer is only aborted while waiting, where it spends nearly all its time.
            // Clearing the field lets a later start arm a new one.
            if (demoThread != null && demoThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
            {
                demoThread.Abort();
                demoThread = null;
            }

            // Shutdown runs in three phases: every proxy is prepared, detached and asked to shut
            // down; all requests are awaited; then every proxy is disposed. Per-proxy errors are
            // ignored so one failure does not stop the others.
            List<Task> tasks = new List<Task>();
            foreach (var runtimeProxy in runtimeProxies)
            {
                try
                {
                    runtimeProxy.PrepareShutdown();
                    runtimeProxy.DetachFromRuntimeEvents();
                    // A proxy without a server connection contributes no task.
                    var task = runtimeProxy.Server?.ShutdownAsync(Settings.GetClientInformation());
                    if (task != null)
                    {
                        tasks.Add(task);
                    }

                }
                catch
                {
                    // ignored
                }
            }

            try
            {
                // Task.WhenAll waits for every request even if some fault, and their exceptions
                // are discarded.
                await Task.WhenAll(tasks.ToArray()).ConfigureAwait(false);
            }
            catch
            {
                // ignored
            }

            foreach (var runtimeProxy in runtimeProxies)
            {
                try
                {
                    runtimeProxy.TryDispose();
                }
                catch
                {
                    // ignored
                }
            }
            // The list is emptied and the local manager proxy released, so a later start begins
            // with no proxies.
            runtimeProxies.Clear();
            this.localServerManagerProxy?.Dispose();
            this.localServerManagerProxy = null;

        }
        #endregion

        #region IPDBLinkEvents
        /// <summary>
        /// Helper function to raise an <see cref="SystemConnectionEvent"/> event. Call this function when a server connection
        /// gets interrupted or established.
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="state"></param>
        /// <param name="error"></param>
        internal void Fire_SystemConnectionChanged(string serverName, ConnectionState state, int error)
        {
            // The event is raised through InvokeSynchronized, and the arguments are built inside
            // the delegate.
            InvokeSynchronized(() =>
            {
                var eventArgs = new PDBSystemConnectionEventArgs()
                {
                    Server = serverName,
                    Connected = state,
                    Error = error
                };
                SystemConnectionEvent?.Invoke(this, eventArgs);
            });
        }

        #endregion

        #region IPDBLinkBase
        ///<inheritdoc/>
        public int StartDelay { get; set; }

        ///<inheritdoc/>
        public int ConnectionTimeout
        {

            get
            {
                // Returns the largest ConnectionTimeout of all server configs in milliseconds,
                // disabled ones included. Example: 5 s and 30 s give 30000. With no configs it
                // falls back to 60000 ms.
                if (Configuration != null && Configuration.ServerProjectConfigs != null && Configuration.ServerProjectConfigs.Count > 0)
                {
                    return (int)Configuration.ServerProjectConfigs.Max(spc => spc.ConnectionTimeout).TotalMilliseconds;
                }
                else
                {
                    return 60000;
                }
            }
        }

        /// <summary>
        /// This handler is to be used for логгирования messages
        /// </summary>
        /// <param name="source"></param>
        /// <param name="logLevel"></param>
        /// <param name="message"></param>
        public static void SystemLog(PDBEventSource source, LogLevel logLevel, string message)
        {
            // Static, so it can be called from background tasks and threads without an instance.
            // Each entry carries the source as the NLog property "EventSource".
            logger.WithProperty("EventSource", source)
                .Log(logLevel, message);
        }

        #endregion
    }
}
