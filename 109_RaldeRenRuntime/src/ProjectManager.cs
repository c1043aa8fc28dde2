/*
 * Loads a project, builds and licenses its server modules, then starts and stops the project while
 * tracking one global runtime status. The project is entered in one of two ways.
 * LoadProjectFileEnterProjectAsync reads the files from disk, and SetProjectFileEnterProjectAsync
 * takes files that are already loaded. Both end in EnterProjectAsync, after which StartProject,
 * StopProject and LeaveProject drive the lifecycle. These methods share the projectFile,
 * runtimeObjectFile, licenseManager, the started/stopped flags and one cancellation source that is
 * passed to every long server call. Power-failure callbacks set a flag and may cancel that source,
 * which makes start and status queries report SafeStateEntered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.Runtime.Internals.License;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.Shared;
using RaldeRen.IniFile;
using RaldeRen.Diagnostics;
using RaldeRen.LicenseManagement;
using RaldeRen.Extensions;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.SystemLogging;
using LicenseManager = RaldeRen.Runtime.Internals.License.LicenseManager;

namespace RaldeRen.Runtime
{
  public partial class ProjectManager : IPowerFailureCallback
  {
    /// <summary>
    /// Only stores the host and the license-value delegate and builds empty containers; the
    /// power-fail server is created here but connected and registered only in
    /// LoadProjectFileEnterProjectAsync.
    /// </summary>
    internal ProjectManager(IRuntimeHost runtimeHost, Func<IEnumerable<ILicenseValue>> getLicenseValuesFunc)
    {
      this.runtimeHost = runtimeHost;
      this.getLicenseValuesFunc = getLicenseValuesFunc;
      interfaces = new InterfaceObjectDictionary(runtimeHost);
      runtimeServers = new RuntimeServerList();
      powerFailServer = new PowerFailureServer(runtimeHost.HostConfiguration);
    }

    /// <summary>
    /// Entry for callers that already hold both files: both must be non-null, and any failure while
    /// entering is traced and rethrown with its original stack through the bare throw.
    /// </summary>
    public async Task SetProjectFileEnterProjectAsync(ProjectFile projectFile, RuntimeObjectFile runtimeObjectFile)
    {
      Guard.ThrowIfReferenceNull(nameof(projectFile), projectFile);
      Guard.ThrowIfReferenceNull(nameof(runtimeObjectFile), runtimeObjectFile);

      try
      {
        TraceSource.WriteLine(DebugTraceLevel.Information, ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.SetProjectFile,
                              "Using Projecfile '{0}' loaded from directory '{1}'.", projectFile.Name, projectFile.Directory);
        // Both fields must be assigned before EnterProjectAsync, which reads and guards them
        // instead of taking parameters.
        this.projectFile = projectFile;
        this.projectFile.SetupTrace(OnProjectFileTrace);

        this.runtimeObjectFile = runtimeObjectFile;
        await EnterProjectAsync().ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        TraceSource.Write(ex);
        throw;
      }
    }

    /// <summary>
    /// Routes the project file's own trace output into the ProjectFile trace group at the level it
    /// reports.
    /// </summary>
    private void OnProjectFileTrace(DebugTraceLevel leve, string text)
    {
      TraceSource.WriteLine(leve, ProjectManagerTraceGroups.ProjectFile, text);
    }

    /// <summary>
    /// Connects and registers with the power-fail server before loading, so a quick power down
    /// during loading cancels the token that the file loads use.
    /// </summary>
    internal async Task LoadProjectFileEnterProjectAsync(string projectName, string projectDir)
    {
      using (TraceSource.GetTracker(ProjectManagerTraceGroups.SystemStartup, "ProjectManager.LoadProjectFileEnterProject(..)"))
      {
        // connect to power fail server and register
        await powerFailServer.ConnectAsync().ConfigureAwait(false);
        await powerFailServer.RegisterPowerFailureCallbackAsync(this).ConfigureAwait(false);

        TraceSource.WriteLine(DebugTraceLevel.Information, ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.LoadProjectFile,
                              "Load projecfile '{0}' from directory '{1}'.", projectName, projectDir);
        await LoadProjectFilesAsync(projectName, projectDir).ConfigureAwait(false);

        var prjSys = projectFile.GetSystemOrDefault<ProjectSystem>();
        // A global runtime object file takes precedence; per-project runtime changes are loaded
        // only when none exists.
        if (RuntimeObjectFile.HasGlobalFile)
        {
          TraceSource.WriteLine(DebugTraceLevel.Important, ProjectManagerTraceGroups.SystemStartup,
                                "Using global RuntimeObjectFile '{0}'.", RuntimeObjectFile.GlobalRuntimeObjectFile.FilePath);
          runtimeObjectFile = RuntimeObjectFile.GlobalRuntimeObjectFile;
        }
        else
        {
          // The server data directory depends on the project's system settings, so it can only be
          // resolved after the project file is loaded.
          var serverDataDir = runtimeHost.HostConfiguration.GetServerDataDirectory(prjSys);
          TraceSource.WriteLine(DebugTraceLevel.Important, ProjectManagerTraceGroups.SystemStartup,
              "Load runtime changes from directory '{0}'.", serverDataDir);
          runtimeObjectFile = projectFile.LoadRuntimeChanges(projectName, serverDataDir);
        }

        await EnterProjectAsync().ConfigureAwait(false);
      }
    }

    /// <summary>
    /// Names of active server components, passed to CreateServerInstances to choose which modules
    /// to instantiate.
    /// </summary>
    IEnumerable<string> GetActiveServerComponentNames(ProjectSystem projectSystem) => projectSystem.ServerConfig.ServerComponents.Where(svr => svr.Active).Select(svr => svr.Name);

    /// <summary>
    /// Requires projectFile and runtimeObjectFile to be set and builds a fresh LicenseManager on
    /// every call; a rejected license undoes the entry through LeaveProject and throws.
    /// </summary>
    private async Task EnterProjectAsync()
    {
      Guard.ThrowIfReferenceNull("this.projectFile", this.projectFile);
      var projectSystem = this.projectFile.GetSystemOrDefault<ProjectSystem>();
      // The license delegate is invoked before the project system and runtime object file are
      // guarded, so it runs even when a guard below throws.
      var licenseStrings = this.getLicenseValuesFunc();
      Guard.ThrowIfReferenceNull(nameof(ProjectSystem), projectSystem);
      Guard.ThrowIfReferenceNull("this.runtimeObjectFile", this.runtimeObjectFile);
      this.licenseManager = new LicenseManager(projectSystem, this);

      // System and channel variables are added to the project before any server module is created
      // or sees the project file.
      this.projectFile.AddVariables<SystemVariables>();
      this.projectFile.AddChannelVariables();

      using (TraceSource.GetTracker(ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.EnterProject, "EnterProject"))
      {
        this.utcTimestamps = projectSystem.ServerConfig.UTC;
        this.runtimeServers.EnableWatchdog = projectSystem.ServerConfig.ServerWatchdogEnabled;

        // Server instances are built only while RuntimeServerLoaded is false; LeaveProject clears
        // it so the next entry rebuilds them.
        if (!this.RuntimeServerLoaded)
        {
          var customComponents = projectSystem.ServerConfig.ServerComponents.GetCustomServerComponents().Where(s => s.Active);
          // Active custom components are merged into the host's module set first so that
          // CreateServerInstances can find modules for them.
          this.runtimeHost.HostConfiguration.UsingServerModules(sm => sm.MergeWith(customComponents));

          this.runtimeServers.CreateServerInstances(this.runtimeHost.HostConfiguration.RuntimeComponents, this.GetActiveServerComponentNames(projectSystem).ToArray(), this.quickPowerDownCancellation.Token);
          foreach (var serverComponent in this.GetProjectFile().GetSystemOrDefault<ProjectSystem>().ServerConfig.ServerComponents.Where(comp => comp.Active))
          {
            // An active configured component with no created server of the same name is only
            // traced; entering the project continues.
            if (this.runtimeServers.All(s => s.Name != serverComponent.Name))
              TraceSource.TraceException(ProjectManagerTraceGroups.EnterProject, "System " + serverComponent.Name + " is configured, but has no corresponding server module.");
          }

          this.RuntimeServerLoaded = true;
        }
        // The license manager is registered before servers are created so they can resolve it; its
        // license values are added afterwards.
        this.interfaces.RegisterObject(this.licenseManager);
        if (licenseStrings != null)
        {
          foreach (var licenseString in licenseStrings)
            this.licenseManager.Add(licenseString);
        }

        this.interfaces.RegisterObject<IRuntimeObjectFile>(this.runtimeObjectFile);
        // The power-fail server joins the list before CreateAsync so it goes through the same
        // create, initialize, activate and exit calls as the other modules.
        this.runtimeServers.Add(this.powerFailServer);
        await runtimeServers.CreateAsync(interfaces, runtimeObjectFile, projectFile, quickPowerDownCancellation.Token).ConfigureAwait(false);

        interfaces.CreateFinished();

        var result = await licenseManager.InitializeAsync().ConfigureAwait(false);
        // InvalidLicense and WrongHardware force Stopped (set unconditionally by
        // TrySetGlobalStatus), tear the project down and throw. Demo and Development schedule a
        // stop and mark the project Loaded. Oem and any other result only mark it Loaded.
        switch (result)
        {
          case LicenseManagerResult.InvalidLicense:
            TraceSource.TraceException(ProjectManagerTraceGroups.EnterProject, "Invalid license detected! Project does not run.");
            TrySetGlobalStatus(RemServerRuntimeStatus.Stopped, out RemServerRuntimeStatus status);
            // StopProject does nothing here because the project was never started; LeaveProject
            // then frees the servers and disposes the interface dictionary.
            await LeaveProject().ConfigureAwait(false);
            throw new LicenseException(GetType(), this, "License error! Load project aborted.");

          case LicenseManagerResult.WrongHardware:
            TraceSource.TraceException(ProjectManagerTraceGroups.EnterProject, "Wrong hardware license detected! Project does not run.");
            TrySetGlobalStatus(RemServerRuntimeStatus.Stopped, out status);
            await LeaveProject().ConfigureAwait(false);
            throw new LicenseException(GetType(), this, "License error! Load project aborted.");

          case LicenseManagerResult.Demo:
            TraceSource.TraceError(ProjectManagerTraceGroups.EnterProject, "No License detected! Running in demo mode. Project will be shutdown in 1 h.");
            // The scheduler is registered on demand; after one hour the callback calls
            // StopProject, which leaves the servers created but stopped.
            this.interfaces.GetOrRegisterObject<ISchedulerService>(() => new SchedulerService())
              .AddEvent(TimeSpan.FromHours(1), async () => 
              {
                await StopProject().ConfigureAwait(false);
                TraceSource.TraceError(ProjectManagerTraceGroups.EnterProject, "Demo License: Project has been stopped by demo mode.");
              });
            TrySetGlobalStatus(RemServerRuntimeStatus.Loaded, out status);
            break;

          case LicenseManagerResult.Development:
            TraceSource.TraceError(ProjectManagerTraceGroups.EnterProject, "Development License detected! Running in extended demo mode. Project will be shutdown in 4 h.");
            // Same scheme as demo mode but the stop fires after four hours.
            this.interfaces.GetOrRegisterObject<ISchedulerService>(() => new SchedulerService())
              .AddEvent(TimeSpan.FromHours(4), async () =>
              {
                await StopProject().ConfigureAwait(false);
                TraceSource.TraceError(ProjectManagerTraceGroups.EnterProject, "Development license: Project has been stopped by development demo mode.");
              });
            TrySetGlobalStatus(RemServerRuntimeStatus.Loaded, out status);
            break;

          case LicenseManagerResult.Oem:
          default:
            TrySetGlobalStatus(RemServerRuntimeStatus.Loaded, out status);
            break;
        }
      }
    }

    /// <summary>
    /// Picks the main file by extension: for project "Plant" in dir "p", "p/Plant.vw7" is used if
    /// it exists, otherwise "p/Plant.xaml" is tried without checking whether it exists.
    /// </summary>
    private async Task LoadProjectFilesAsync(string projectName, string projectDir)
    {
      Guard.ThrowIfArgumentNull(nameof(projectName), projectName);
      Guard.ThrowIfArgumentNull(nameof(projectDir), projectDir);

      using (TraceSource.GetMethodDurationTracker(ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.LoadProjectFile | ProjectManagerTraceGroups.EnterProject, nameof(LoadProjectFilesAsync)))
      {
        var projectFileName = Path.Combine(projectDir, projectName + ".vw7");
        if (!File.Exists(projectFileName))
          projectFileName = Path.Combine(projectDir, projectName + ".xaml");

        // A host-supplied loader replaces the XAML factory; its result must be a ProjectFile or
        // the cast throws, and no setup file is merged on this path.
        if (runtimeHost.HostConfiguration.LoadProjectFileAsyncFunc != null)
        {
          // This is only for StartProject exe
          this.projectFile = (ProjectFile)await runtimeHost.HostConfiguration.LoadProjectFileAsyncFunc(projectName, projectDir, projectFileName);
          this.projectFile.SetupTrace(OnProjectFileTrace);
        }
        else
        {
          // This is for server
          var factory = new ProjectFileFactoryXaml
          {
            LoadCollectionsLazy = false,
            PreloadContent = ProjectFileAsyncExtensions.PreloadContent ?? false,
          };
          // Uses the quick power down token, so a power failure during loading surfaces as a
          // cancellation exception.
          this.projectFile = await factory.LoadAsync(projectFileName, quickPowerDownCancellation.Token).ConfigureAwait(false);
          this.projectFile.SetupTrace(OnProjectFileTrace);

          // The setup file follows the same naming rule ("Plant.setup.vw7", then
          // "Plant.setup.xaml") but is loaded only when present.
          var setupFilename = Path.Combine(projectDir, projectName + ".setup.vw7");
          if (!File.Exists(setupFilename))
            setupFilename = Path.Combine(projectDir, projectName + ".setup.xaml");
          if (File.Exists(setupFilename))
          {
            TraceSource.WriteLine(DebugTraceLevel.Information, ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.LoadProjectFile | ProjectManagerTraceGroups.EnterProject, "Loading Setup Configuration from file: '" + setupFilename + "' ");
            try
            {
              var setupDef = await factory.LoadAsync(setupFilename, quickPowerDownCancellation.Token).ConfigureAwait(false);
              // Setup items are matched to project items by name and their properties merged; any
              // load or merge failure is traced and the base project is kept.
              this.projectFile.Merge(setupDef, MergeStrategy.OnlyUseItemNameAndMergeProperties);
            }
            catch (Exception x)
            {
              TraceSource.Write(x);
            }
          }
        }
      }
    }

    /// <summary>
    /// True only after a successful start and before any stop; neither flag is reset here, so a
    /// stopped project stays not running.
    /// </summary>
    public bool IsRunning { get { return this.projectIsStarted && !this.projectIsStopped; } }

    /// <summary>
    /// A pending power failure overrides everything; a project that is not running reports the
    /// cached global status, and a running one asks the servers.
    /// </summary>
    internal Task<RemServerRuntimeStatus> CheckServerStatusAsync()
    {
      if (powerFailTriggered)
        return Task.FromResult(RemServerRuntimeStatus.SafeStateEntered);

      return !this.IsRunning ? Task.FromResult(this.globalRuntimeStatus) : this.runtimeServers.CheckServerStatusAsync();
    }

    /// <summary>
    /// Stops first, then frees the servers, clears RuntimeServerLoaded so the next entry rebuilds
    /// instances, and disposes the interface dictionary.
    /// </summary>
    public async Task LeaveProject()
    {
      await this.StopProject().ConfigureAwait(false);
      DebugTrace.WriteLine(DebugTraceLevel.Information, RuntimeTraceGroupNames.RuntimeAdapter, RuntimeAdapterTraceGroups.SystemShutdown, "Exit Project");
      await this.runtimeServers.FreeServersAsync().ConfigureAwait(false);
      this.RuntimeServerLoaded = false;
      this.interfaces.Dispose();
    }

    static bool AwaitActivateServers
    {
      get
      {
        // A missing or unparsable setting yields true; only a value that parses as a boolean can
        // turn it off. For example "False" gives false and "no" gives true.
        return !bool.TryParse(ConfigurationManager.AppSettings["ProjectManager.AwaitActivateServers"], out bool value) || value;
      }
    }

    /// <summary>
    /// Reports a start result instead of throwing. Success stays Nothing unless servers initialize
    /// and the license is OK or soft-expired, so a power-fail or already-started early exit returns
    /// Nothing.
    /// </summary>
    public async Task<RemProjectStartInfo> StartProject(string clientId)
    {
      RemStartServerSuccess startServerSuccess = RemStartServerSuccess.Nothing;
      RemServerRuntimeStatus status = RemServerRuntimeStatus.Loaded;
      int license = 0;

      if (powerFailTriggered)
      {
        status = RemServerRuntimeStatus.SafeStateEntered;
        goto _Exit;
      }
      if (this.projectIsStarted)
      {
        DebugTrace.WriteLine(DebugTraceLevel.Important, RuntimeTraceGroupNames.RuntimeAdapter, RuntimeAdapterTraceGroups.SystemStartup,
                             "... project is already running");
        status = await CheckServerStatusAsync().ConfigureAwait(false);
        goto _Exit;
      }
      try
      {
        DebugTrace.WriteLine(DebugTraceLevel.Information, RuntimeTraceGroupNames.RuntimeAdapter, RuntimeAdapterTraceGroups.SystemStartup,
                             "Starting Project '{0}' by '{1}'.", this.ActualProject, clientId);
        StartedClientId = clientId;

        // Project logging is initialized only if a localization service can be built from the
        // registered objects.
        if (global::FAST.UI.LEM.DynAlarms.LocalizationValuesService.TryCreate(ObjectService, out ILocalizationValuesService localizationValuesService))
          Log.Init(TraceSource.ModuleName, projectFile, localizationValuesService, ObjectService.GetObject<ISystemLoggingServer>());

        if (TaskEx.RunSequential)
          TraceSource.TraceInformation(ProjectManagerTraceGroups.StartProject, "Starting server modules sequential.");
        // A non-running status from initialization frees the servers and leaves projectIsStarted
        // false, so a later StartProject tries again.
        status = await this.runtimeServers.InitializeServersAsync(this.utcTimestamps, this.quickPowerDownCancellation.Token).ConfigureAwait(false);
        if (!status.Running())
        {
          DebugTrace.WriteLine(DebugTraceLevel.Error, RuntimeTraceGroupNames.RuntimeAdapter, RuntimeAdapterTraceGroups.SystemStartup,
                               "Error starting runtime servers. Running server: {0}.",
                               (await runtimeServers.GetRunningServerNamesAsync()).ArrayToString(", ", s => s));
          await runtimeServers.FreeServersAsync().ConfigureAwait(false);
        }
        else
        {
          Log.SystemStarted(ActualProject);

          // Optional: if this does not await the whole project, we kind of start the project asynchronously.
          if (AwaitActivateServers)
          {
            await this.runtimeServers.ActivateServersAsync(this.quickPowerDownCancellation.Token).ConfigureAwait(false);
          }
          else
          {
            DebugTrace.WriteLine(DebugTraceLevel.Information, RuntimeTraceGroupNames.RuntimeAdapter, RuntimeAdapterTraceGroups.SystemStartup, "Not awaiting activation of server modules.");
            Task.Run(() => runtimeServers.ActivateServersAsync(quickPowerDownCancellation.Token)).HandleErrors(TraceSource);
          }

          // Any license result other than OK or ExpiredSoftProtection leaves Success at Nothing
          // even though the project is marked started.
          if (licenseManager.Result == LicenseResult.OK)
            startServerSuccess = RemStartServerSuccess.Started;
          if (licenseManager.Result == LicenseResult.ExpiredSoftProtection)
          {
            startServerSuccess = RemStartServerSuccess.Warning;
            // With a soft-expired license the manager's error code is returned through License
            // alongside the Warning.
            license = (int)licenseManager.ErrorCode;
          }
          this.projectIsStarted = true;
        }
      }
      catch (OperationCanceledException)
      {
        DebugTrace.Write(DebugTraceLevel.Warning, RuntimeTraceGroupNames.RuntimeAdapter, "Start Project of " + this.ModuleName + " canceled!");
        status = RemServerRuntimeStatus.SafeStateEntered;
      }
      catch (Exception ex)
      {
        DebugTrace.Write(RuntimeTraceGroupNames.RuntimeAdapter, ex);
        status = RemServerRuntimeStatus.ErrorOnStarting;
        await runtimeServers.FreeServersAsync().ConfigureAwait(false);
      }

    _Exit:
      TrySetGlobalStatus(status, out RemServerRuntimeStatus currentStatus);
      return new RemProjectStartInfo
      {
        License = license,
        Success = startServerSuccess,
        ProjectName = ActualProject,
        Status = status,
        StartTime = runtimeServers.StartTime
      };
    }

    /// <summary>
    /// Lifecycle states change only when the matching NextIs check on the current status allows it;
    /// any other status is set unconditionally. Returns true only if the stored value changed, so
    /// setting Stopped twice returns false the second time.
    /// </summary>
    internal bool TrySetGlobalStatus(RemServerRuntimeStatus nextStatus, out RemServerRuntimeStatus currentStatus)
    {
      var orignalStatus = this.globalRuntimeStatus;
      switch (nextStatus)
      {
        case RemServerRuntimeStatus.Unloaded:
          if (globalRuntimeStatus.NextIsUnloaded())
            this.globalRuntimeStatus = nextStatus;
          break;

        case RemServerRuntimeStatus.Loaded:
          if (globalRuntimeStatus.NextIsLoaded())
            this.globalRuntimeStatus = nextStatus;
          break;

        case RemServerRuntimeStatus.Starting:
          if (globalRuntimeStatus.NextIsStarting())
            this.globalRuntimeStatus = nextStatus;
          break;

        case RemServerRuntimeStatus.Started:
          if (globalRuntimeStatus.NextIsRunning())
            this.globalRuntimeStatus = nextStatus;
          break;

        case RemServerRuntimeStatus.Stopping:
          if (globalRuntimeStatus.NextIsStopping())
            this.globalRuntimeStatus = nextStatus;
          break;

        case RemServerRuntimeStatus.OnExit:
          if (globalRuntimeStatus.NextIsOnExit())
            this.globalRuntimeStatus = nextStatus;
          break;

        default:
          this.globalRuntimeStatus = nextStatus;
          break;
      }
      currentStatus = this.globalRuntimeStatus;
      return this.globalRuntimeStatus != orignalStatus;
    }

    /// <summary>
    /// Not started returns the current status; already stopped only retries OnExit. Otherwise
    /// servers exit, the license manager exits and the project is marked stopped.
    /// </summary>
    public async Task<RemServerRuntimeStatus> StopProject()
    {
      if (!this.projectIsStarted)
        return await CheckServerStatusAsync().ConfigureAwait(false);
      if (this.projectIsStopped)
      {
        TrySetGlobalStatus(RemServerRuntimeStatus.OnExit, out RemServerRuntimeStatus currentStatus);
        return currentStatus;
      }

      try
      {
        DebugTrace.WriteLine(DebugTraceLevel.Important, RuntimeTraceGroupNames.RuntimeAdapter, RuntimeAdapterTraceGroups.SystemShutdown,
                             "Stop project '{0}'.", this.ActualProject);
        Log.SystemStopped(ActualProject);
        await this.runtimeServers.ExitServersAsync().ConfigureAwait(false);
        this.licenseManager.Exit();
        this.projectIsStopped = true;
        TrySetGlobalStatus(RemServerRuntimeStatus.OnExit, out RemServerRuntimeStatus currentStatus);
        return currentStatus;
      }
      catch (Exception ex)
      {
        // A failed stop still counts as stopped, so IsRunning turns false and later calls take the
        // already-stopped branch; ErrorOnStarting is applied unconditionally.
        this.projectIsStopped = true;
        DebugTrace.Write(RuntimeTraceGroupNames.RuntimeAdapter, ex);
        TrySetGlobalStatus(RemServerRuntimeStatus.ErrorOnStarting, out RemServerRuntimeStatus currentStatus);
        return currentStatus;
      }
    }

    internal IServerModule GetService(string serviceName)
    {
      // SingleOrDefault returns null for an unknown name and throws if two servers share the name.
      return this.runtimeServers.SingleOrDefault(server => server.Name == serviceName);
    }

    internal string[] GetServices()
    {
      return this.runtimeServers.Select(item => item.Name).ToArray();
    }

    internal string[] GetInterfaces()
    {
      return this.interfaces.GetRegisteredObjects();
    }

    internal ProjectFile GetProjectFile()
    {
      return this.projectFile;
    }

    public object StartingTime
    {
      get
      {
        return this.runtimeServers.StartTime;
      }
    }

    public string StartedClientId { get; private set; }
    internal bool RuntimeServerLoaded { get; private set; }

    internal IObjectService ObjectService { get { return this.interfaces; } }

    public RemServerManagerRuntimeHandling GetServerManagerRuntimeHandling()
    {
      // The configured numeric value is cast straight to the remote enum without range checks.
      return (RemServerManagerRuntimeHandling)projectFile.GetSystemOrDefault<ProjectSystem>().GlobalConfig.ServerManagerRuntimeHandling;
    }

    public IProjectLicense License { get { return licenseManager; } }

    public string ModuleName { get; } = "ProjectManager";
    public string ActualProject { get { return this.projectFile.Name; } }
    /// <summary>
    /// Static, so every ProjectManager instance writes through the same trace source.
    /// </summary>
    public static ProjectManagerTraceSource TraceSource = new ProjectManagerTraceSource();
    internal ProjectLoggingEventManager Log { get; } = new ProjectLoggingEventManager();

    Task IPowerFailureCallback.OnStoreCachedDataAsync(StoreCachedDataCause cause)
    {
      // A store-cached-data notice only marks the power failure; servers keep running and the
      // token is not cancelled.
      powerFailTriggered = true;
      return Task.CompletedTask;
    }

    Task IPowerFailureCallback.OnQuickPowerDownAsync()
    {
      // Cancelling aborts every load, create, initialize and activate call holding this token; the
      // source is never recreated, so the cancellation is permanent for this instance.
      quickPowerDownCancellation.Cancel();
      powerFailTriggered = true;
      return Task.CompletedTask;
    }

    Task IPowerFailureCallback.OnLeaveSafeStateAsync()
    {
      // Clears only the flag; a token already cancelled by a quick power down stays cancelled.
      powerFailTriggered = false;
      return Task.CompletedTask;
    }

    Task IPowerFailureCallback.OnShutdownRequest(ShutDownRequestCause cause)
    {
      powerFailTriggered = true;
      return Task.CompletedTask;
    }

    public Task ConnectedClientLeftAsync(Guid clientId)
    {
      // Snapshots the server list, then notifies only modules that implement
      // IClientDisconnectedCallback and awaits all of them together.
      return runtimeServers.ToArray().Select(ps => ps as IClientDisconnectedCallback).Where(ps => ps != null).Select(ps => ps.ClientDisconnected(clientId)).WhenAll();
    }

    private readonly InterfaceObjectDictionary interfaces;
    private readonly RuntimeServerList runtimeServers;
    private bool utcTimestamps;
    /// <summary>
    /// Volatile because power-fail callbacks and scheduled stops can read or write them from other
    /// threads.
    /// </summary>
    private volatile bool projectIsStarted, projectIsStopped;
    private ProjectFile projectFile;
    private volatile bool powerFailTriggered;
    private RuntimeObjectFile runtimeObjectFile;
    private readonly PowerFailureServer powerFailServer;
    /// <summary>
    /// One source for the whole lifetime, shared by file loading, server creation, initialization
    /// and activation.
    /// </summary>
    private readonly CancellationTokenSource quickPowerDownCancellation = new CancellationTokenSource();
    /// <summary>
    /// Starts at the enum's default value and changes only through TrySetGlobalStatus.
    /// </summary>
    private RemServerRuntimeStatus globalRuntimeStatus;
    private readonly IRuntimeHost runtimeHost;
    private readonly Func<IEnumerable<ILicenseValue>> getLicenseValuesFunc;
    private LicenseManager licenseManager;
    /// <summary>
    /// Returns false with a default value when the key is absent or the stored value is not of type
    /// T; licenseManager must already exist from EnterProjectAsync.
    /// </summary>
    internal bool TryGetLicenseValue<T>(LicenseSection section, LicenseKey key, out T value) where T : ILicenseValue
    {
      if (licenseManager.TryGetValue(section, key, out ILicenseValue v) && v is T t)
      {
        value = t;
        return true;
      }
      value = default;
      return false;
    }
  }
}
