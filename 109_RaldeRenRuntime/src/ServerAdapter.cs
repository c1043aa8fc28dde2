/*
 * Manages one server project's lifecycle and answers project-database item queries. A project is
 * first loaded into a ProjectManager by EnterProject or EnterSingleProject, and StartServer,
 * Shutdown and the diagnostic start/stop methods then act on that instance. Starting, stopping and
 * entering all run under the same startStopLock, keep connectedClients up to date, and report each
 * status change through OnRuntimeStatusChanged. The generic CallRuntime helpers run a delegate
 * against a possibly null server interface and turn a missing interface or a thrown exception into
 * a trace entry plus false, default or an empty array.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.Runtime.Internals.License;
using RaldeRen.Communication;
using RaldeRen.IniFile;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.Runtime
{
  public sealed partial class ServerAdapter : IServerAdapter, IProjectAdapter, IStorageHandlerManagerAdapter, IVariablesAdapter, ILanguageAdapter, IAlarmAdapter, ITrendAdapter,
    IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter, IAdapterProjectDataBase, IRuntimeControlExecution, ILocalServerAdapter, IDisposable, IServerAdapterDebugTrace
    , IServerProjectDiagnostics, IVariablesDiagnostics, IDataAccessDiagnostics, IAlarmDiagnostics, IDeviceDriverDiagnostics
    , IServerProjectDiagnosticsAsync, IVariablesDiagnosticsAsync, IDataAccessDiagnosticsAsync, IAlarmDiagnosticsAsync, IDeviceDriverDiagnosticsAsync
  {
    #region private members
    
    /// <summary>
    /// Holds the client entries that the start and stop decisions count, and supplies the licence
    /// values passed to every new ProjectManager. Entries are nullable, so Shutdown skips those
    /// without a value.
    /// </summary>
    private readonly ConnectedClientCollection connectedClients;
    /// <summary>
    /// Volatile because StartServerAsync and the RuntimeControl entry points read it without taking
    /// startStopLock.
    /// </summary>
    private volatile bool disposed;

    #region Server interfaces
    private AlarmServer.IAlarmServer alarmServer;
    private LanguageServer.ILanguageServer localizedTextServer;
    private LoggingServer.ILoggingServer logging;

    private RecipeServer.IRecipeLock recipeLock;
    private RecipeServer.IRecipeNotes recipeNotes;
    private RecipeServer.IRecipeServer recipeServer;

    private StorageServer.IStorageServer storageServer;
    private StorageServer.IStorageHandlerManager storageHandlerManager;
    private StorageServer.IFilePathFactory filePathFactory;

    private TrendServer.ITrendServer trendServer;
    private TrendServer.ITrendDataRecording trendDataRecording;

    private UserManagerServer.IUserManagerServer userManager;
    private UserManagerServer.IMachineGroups machineGroups;

    private VariableServer.IVariableServer variableServer;
    // Driver diagnostics reached without a channel name (LogDiagnosticSnapshotAsync); no module registers one, so those calls trace the missing interface.
    private RaldeRen.Driver.Diagnostic.IDriverDiagnostics driverDiagnostics;
    #endregion

    /// <summary>
    /// Decides the level used by TraceInterfaceErrorAsync: a missing interface is traced as Error
    /// once the servers count as connected, and as Verbose before that.
    /// </summary>
    private volatile bool projectServersAreConnected;
    #endregion

    private IRuntimeHost runtimeHost;
    private RemServerRuntimeStatus prevoiusServerStatus;

    #region public members

    /// <summary>
    /// Stays null until a project is entered. Handling, StartServer, ChannelClientLeft and the item
    /// queries dereference it without a null check.
    /// </summary>
    public ProjectManager ProjectManager { get; private set; }

    internal string ServerProjectName
    {
      get; set;
    }

    #region IServerAdapter

    /// <summary>
    /// EnterProject, Shutdown, StartServer, DiagnosticStartAsync and DiagnosticStopAsync each hold
    /// this lock for their whole body, so their status reads and decisions are never interleaved.
    /// </summary>
    private readonly RaldeRen.Async.AsyncLockWithQueue startStopLock = new Async.AsyncLockWithQueue();

    public event System.EventHandler<System.EventArgs> Disposed;

    /// <summary>
    /// Custom event to inform local server runtime.
    /// </summary>
    public event System.EventHandler<RuntimeStatusEventArgs> RuntimeStatusChanged;

    public event System.EventHandler<System.EventArgs> ShutdownCompleted;

    public ProjectShutdownMode ShutdownMode { get; set; }

    public RemServerManagerRuntimeHandling Handling
    {
      get { return ProjectManager.GetServerManagerRuntimeHandling(); }
    }

    #endregion

    public bool IsDisposed
    {
      get { return disposed; }
    }

    public string ProjectKey { get; set; }
    /// <summary>
    /// Current runtime status of server
    /// </summary>
    public Task<RemServerRuntimeStatus> GetRuntimeStatusAsync()
    {
      // With no ProjectManager this reports Unloaded without touching any runtime.
      return ProjectManager?.CheckServerStatusAsync() ?? Task.FromResult(RemServerRuntimeStatus.Unloaded);
    }

    public System.Action<INetCommandClient> OnInitializeServerObjectAction { get; set; }

    #endregion

    /// <summary>
    /// Subscribes to DomainUnload so that CurrentDomain_DomainUnload runs when the app domain is
    /// torn down.
    /// </summary>
    public ServerAdapter(IRuntimeHost host)
    {
      connectedClients = new ConnectedClientCollection(host);
      runtimeHost = host;
      AppDomain.CurrentDomain.DomainUnload += CurrentDomain_DomainUnload;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ServerAdapter"/> class using <see cref="SingleRuntimeHost"/> as Runtime Host.
    /// </summary>
    public ServerAdapter() : this(new SingleRuntimeHost())
    {
    }

    /// <summary>
    /// Because this is async void, the caller cannot observe failures, so all of them are caught
    /// and traced. ProjectManager is told first. The stop logic in Shutdown then runs only for a
    /// client that connectedClients knows.
    /// </summary>
    public async void ChannelClientLeft(Guid clientId)
    {
      try
      {
        await ProjectManager.ConnectedClientLeftAsync(clientId);

        var client = connectedClients?.GetRaldeRenClient(clientId);
        if (client != null)
        {
          await ShutdownAsync(client.Value);
        }
      }
      catch (Exception ex)
      {
        TraceSource.Write(ex);
      }
    }

    /// <summary>
    /// Async void, so disposed becomes true only after OnDispose has finished. The argument is true
    /// on the first call and false once a call has completed.
    /// </summary>
    public async void Dispose()
    {
      try
      {
        await OnDispose(!disposed);
        disposed = true;
      }
      catch (Exception ex)
      {
        TraceSource.Write(ex);
      }
    }

    /// <summary>
    /// Creates the ProjectManager only once. A second call for the same project does nothing, and a
    /// call for a different project logs an error and keeps the current one loaded.
    /// </summary>
    public async Task EnterProject(string projectName, string processDatabaseDir)
    {
      using (await startStopLock.LockAsync().ConfigureAwait(false))
      {
        using (TraceSource.GetMethodTracker(RuntimeAdapterTraceGroups.SystemStartup))
        {
          if (ProjectManager != null)
          {
            if (ProjectManager.ActualProject != projectName)
            {
              TraceSource.TraceError(RuntimeAdapterTraceGroups.SystemStartup, "Try to load a different project " + projectName +
                                     " while running! Current loaded project " + ProjectManager.ActualProject + ".");
            }

            return;
          }

          RemServerRuntimeStatus deviceServerStatus = await GetRuntimeStatusAsync();
          if (deviceServerStatus != RemServerRuntimeStatus.Unloaded && deviceServerStatus != RemServerRuntimeStatus.Stopping)
          {
            return;
          }

          // The manager is assigned before loading starts, so it stays set whatever the load
          // outcome.
          ProjectManager = new ProjectManager(runtimeHost, connectedClients.EnumLicValues);
          // Licence and cancellation errors are rethrown, which skips ConnectProjectServers and
          // leaves ServerProjectName unset. Any other load error is only traced, and the servers
          // are connected anyway.
          try
          {
            await ProjectManager.LoadProjectFileEnterProjectAsync(projectName, processDatabaseDir)
                      .ConfigureAwait(false);
          }
          catch (System.ComponentModel.LicenseException)
          {
            throw;
          }
          catch (OperationCanceledException)
          {
            throw;
          }
          catch (Exception ex)
          {
            DebugTrace.Write(RuntimeTraceGroupNames.ProjectManager, ex);
          }

          ConnectProjectServers();
          // Set last; StartServer puts this name into its rejection info.
          ServerProjectName = projectName;
        }
      }
    }
    /// <summary>
    /// Loads a project to the server so that it is possible to access a project online. The project will be not started that way.
    /// </summary>
    public async Task EnterSingleProject(object projectFileInstance,
                                         object runtimeObjectFileInstance,
                                         string systemAssemblyDirectory)
    {
      // Runs without startStopLock and without a status check, and replaces any existing
      // ProjectManager. The `as` casts pass null on when an argument has another type.
      ProjectManager.AssemblyDirectory = systemAssemblyDirectory;
      ProjectManager = new ProjectManager(runtimeHost, connectedClients.EnumLicValues);
      // Started without being awaited; HandleErrors routes any failure of the status send to
      // TraceSource.
      SendCurrentRuntimeStatus().HandleErrors(TraceSource);

      await ProjectManager.SetProjectFileEnterProjectAsync(projectFileInstance as ProjectFile,
                          runtimeObjectFileInstance as RuntimeObjectFile).ConfigureAwait(false);
      ConnectProjectServers();
    }

    #region IProjectAdapter implementation

    /// <summary>
    /// A parameter collection on the item gives one entry per parameter. An item that is itself an
    /// IParameter gives a one-element array. Otherwise, including for an unknown key, the result is
    /// null. By contrast, a null project file or a thrown exception yields an empty array from the
    /// helper.
    /// </summary>
    public Task<RemParameter[]> GetAttachedParametersAsync(string itemKey)
    {
      return CallRuntimeFunction(ProjectManager.GetProjectFile(), p =>
      {
        var item = p.GetHierarchicalItem(itemKey);
        if (item == null) return null;

        var itemCollection = item.GetParameters();
        if (itemCollection != null)
          return itemCollection.Select(itm => itm.ToRemParameter()).ToArray();

        var parameter = item as IParameter;
        if (parameter != null)
          return new[] { parameter.ToRemParameter() };

        return null;
      });
    }

    public Task<RemProjectDataBaseItem[]> GetCollectionItemsAsync(string itemKey,
                                                                  string collectionPropertyName)
    {
      return CallRuntimeFunction(ProjectManager.GetProjectFile(), p =>
      {
        var item = p.GetHierarchicalItem(itemKey);
        if (item == null) return null;

        // A missing property yields null. Null entries are skipped, so the result can be shorter
        // than the collection. An element that is not an IHierarchicalItem makes the foreach cast
        // throw, and the helper turns that into an empty array.
        var collection = item.GetPropertyByName<System.Collections.IList>(collectionPropertyName);
        if (collection == null) return null;

        var result = new System.Collections.Generic.List<RemProjectDataBaseItem>();
        foreach (IHierarchicalItem collectedItem in collection)
        {
          if (collectedItem == null) continue;
          result.Add(collectedItem.ToProjectDataBaseItem());
        }

        return result.ToArray();
      });
    }

    public async Task<RemProjectDataBasePropertyBase[]> GetItemPropertiesAsync(string itemKey)
    {
      // A null key returns an empty array before any project access.
      if (itemKey == null) return System.Array.Empty<RemProjectDataBasePropertyBase>();

      // This key is answered without the project file. It reports DomainLicenseProvided, taken
      // from the licence value when one is found and false when it is not.
      if (itemKey == "License")
      {
        return new RemProjectDataBasePropertyBase[]
        {
          ProjectManager.TryGetLicenseValue(LicenseSection.AdditionalFunctions, LicenseKey.UserDomainAccess, out UserManagerServer.LicenseUserDomainAccessValue licenseUDAccessValue)
            ? AdditionalProjectDataBaseProperties.Create(AdditionalProjectDataBaseProperty.DomainLicenseProvided, licenseUDAccessValue.Value)
            : AdditionalProjectDataBaseProperties.Create(AdditionalProjectDataBaseProperty.DomainLicenseProvided, false)
        };
      }

      if (itemKey == @"Systems[RecipeSystem].Config")
      {
        // Cast and read directly rather than through a helper, so a wrong item type or a missing
        // item throws to the caller instead of being traced.
        var recipeConfig = (ProjectFileModel.RecipeConfig)ProjectManager.GetProjectFile().GetHierarchicalItem(itemKey);
        return new RemProjectDataBasePropertyBase[]
                {
                    AdditionalProjectDataBaseProperties.Create(AdditionalProjectDataBaseProperty.DefaultFileFormat, recipeConfig.DefaultFileFormat),
                    AdditionalProjectDataBaseProperties.Create(AdditionalProjectDataBaseProperty.SortMode, recipeConfig.SortMode)
                };
      }

      // Every other key goes through the helper. An unknown key returns null, and a helper failure
      // returns an empty array.
      return await CallRuntimeFunction(ProjectManager.GetProjectFile(), p =>
      {
        var item = p.GetHierarchicalItem(itemKey);
        return item?.ToProjectDataBaseProperties();
      }).ConfigureAwait(false);
    }

    /// <summary>
    /// Removes the leaving client, then counts the remaining clients, excluding empty entries and
    /// LimitedControl clients. Example: in ShutDownAfterLastClientOffline mode with two full-access
    /// clients, one leaving gives a count of 1, so the project keeps running and its current status
    /// is only queried and reported. A mode not handled below throws ArgumentOutOfRangeException.
    /// </summary>
    private async Task<RemServerRuntimeStatus> Shutdown(RemClientInformation clientInfo)
    {
      using (TraceSource.GetMethodTracker(RuntimeAdapterTraceGroups.SystemShutdown))
      using (await startStopLock.LockAsync().ConfigureAwait(false))
      {
        await connectedClients.RemoveAsync(clientInfo).ConfigureAwait(false);
        int connectedClientCount = connectedClients.Count(c => c.HasValue && c.Value.AccessMode != RemClientAccessMode.LimitedControl);
        // This initial value covers Immediate mode; the other cases overwrite it before jumping
        // there.
        bool shutDown = ShutdownMode == ProjectShutdownMode.Immediate;
        switch (ShutdownMode)
        {
          case ProjectShutdownMode.ShutDownAfterLastClientOffline:
            shutDown = connectedClientCount <= 0;
            // After deciding whether to stop, ShutDownAfterLastClientOffline and RunUntilStartedClientLeft jump into the
            // Immediate branch, which holds the shared stop-and-report logic.
            goto case ProjectShutdownMode.Immediate;

          case ProjectShutdownMode.RunUntilStartedClientLeft:
            // Stops only when the leaving client is the one whose ID string StartServer passed to
            // StartProject.
            shutDown = ProjectManager.StartedClientId == clientInfo.ClientId.ToString();
            goto case ProjectShutdownMode.Immediate;

          case ProjectShutdownMode.Immediate:
            RemServerRuntimeStatus serverRuntimeStatus;
            if (shutDown)
            {
              // Stopping is reported before StopProject runs, the resulting status after it, and
              // ShutdownCompleted fires only on this branch.
              OnRuntimeStatusChanged(RemServerRuntimeStatus.Stopping, connectedClientCount);
              serverRuntimeStatus = await ProjectManager.StopProject().ConfigureAwait(false);
              OnShutdownCompleted();
            }
            else
            {
              serverRuntimeStatus = await ProjectManager.CheckServerStatusAsync().ConfigureAwait(false);
            }
            OnRuntimeStatusChanged(serverRuntimeStatus, connectedClientCount);
            return serverRuntimeStatus;

          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    /// <summary>
    /// Unlike StartServerAsync, this has no disposed check.
    /// </summary>
    public Task<RemServerRuntimeStatus> ShutdownAsync(RemClientInformation clientInfo)
    {
      return Shutdown(clientInfo);
    }

    public Task<RemProjectStartInfo> StartServerAsync(RemClientInformation clientInfo)
    {
      // Checked before any task is created, so a disposed adapter throws synchronously to the
      // caller.
      if (disposed)
        throw new ObjectDisposedException(ToString(), ProjectKey);

      return StartServer(clientInfo);
    }

    private async Task<RemProjectStartInfo> StartServer(RemClientInformation clientInfo)
    {
      TraceSource.TraceVerbose(RuntimeAdapterTraceGroups.SystemStartup, "Server project '" + ProjectKey + "' start requested.");
      using (TraceSource.GetMethodTracker(RuntimeAdapterTraceGroups.SystemStartup))
      using (await startStopLock.LockAsync().ConfigureAwait(false))
      {
        var status = await GetRuntimeStatusAsync().ConfigureAwait(false);
        // Relies on the enum's ordering: Stopping and every later status reject the client, except
        // OnExit and Stopped. A rejected client is not added to connectedClients and receives a
        // Locked licence with ProblemWithTheProject.
        if (status >= RemServerRuntimeStatus.Stopping
            && status != RemServerRuntimeStatus.OnExit
            && status != RemServerRuntimeStatus.Stopped)
        {
          TraceSource.TraceError(RuntimeAdapterTraceGroups.SystemStartup, $"Reject client '{clientInfo.ClientId}[{clientInfo.MachineName}]/{clientInfo.AccessMode}' connection, project server is '{status}'.");
          return new RemProjectStartInfo()
          {
            License = (int)RemServerLicenseType.Locked,
            Success = RemStartServerSuccess.ProblemWithTheProject,
            ProjectName = ServerProjectName,
            StartedFrom = String.Empty,
            StartTime = DateTime.Now,
            Status = status,
          };
        }

        // The client is registered before Starting is reported, so that report already counts it.
        connectedClients?.AddOnce(clientInfo);

        OnRuntimeStatusChanged(RemServerRuntimeStatus.Starting, connectedClients?.Count ?? 0);
        // The same string form of the client ID is what Shutdown compares with StartedClientId in
        // RunUntilStartedClientLeft mode.
        var startInfo = await ProjectManager.StartProject(clientInfo.ClientId.ToString()).ConfigureAwait(false);
        TraceSource.TraceVerbose(RuntimeAdapterTraceGroups.SystemStartup, "Project '{0}' running {1}: {2}", startInfo.ProjectName, startInfo.StartTime, startInfo.Success);

        if (connectedClients != null)
        {
          await connectedClients.AttachStartInfoAsync(clientInfo, startInfo).ConfigureAwait(false);
        }

        OnRuntimeStatusChanged(startInfo.Status, GetConnectedClientsCount());

        return startInfo;
      }
    }

    /// <summary>
    /// Counts every entry, including LimitedControl clients, unlike the count Shutdown uses for its
    /// decision.
    /// </summary>
    private int GetConnectedClientsCount()
    {
      return connectedClients?.Count ?? 0;
    }

    #endregion

    #region RuntimeControlModule onto server Module
    /// <summary>
    /// Called by IRuntimeControlExecution implementation of DiagnosticClient
    /// </summary>
    bool IRuntimeControlExecution.InitiateStartBy(ClientInfo client, ProjectShutdownMode mode)
    {
      // Returns true as soon as the start has been launched. The start runs without being awaited,
      // so its outcome does not reach this return value.
      if (disposed)
      {
        TraceSource.TraceError(RuntimeAdapterTraceGroups.SystemStartup, "Server project '" + ProjectKey + "' start requested by Diagnostic Client on disposed Server.");
        return false;
      }

      DiagnosticStartAsync(client, mode).ConfigureAwait(false);
      return true;
    }

    /// <summary>
    /// Called by IRuntimeControlExecution implementation of DiagnosticClient
    /// </summary>
    bool IRuntimeControlExecution.InitiateStopBy(ClientInfo client, bool forceShutdown)
    {
      // Like InitiateStartBy, true means only that the stop was launched, not that the project
      // stopped.
      if (disposed)
      {
        TraceSource.TraceError(RuntimeAdapterTraceGroups.SystemStartup, "Server project '" + ProjectKey + "' stop requested by Diagnostic Client on disposed Server.");
        return false;
      }

      DiagnosticStopAsync(client, forceShutdown).ConfigureAwait(false);
      return true;
    }

    /// <summary>
    /// Also replaces ShutdownMode, which governs every later Shutdown call. The diagnostic client
    /// is not added to connectedClients, and the current status is not checked before starting.
    /// </summary>
    public async Task DiagnosticStartAsync(ClientInfo client, ProjectShutdownMode mode)
    {
      using (TraceSource.GetMethodTracker<ProjectManager>())
      using (await startStopLock.LockAsync().ConfigureAwait(false))
      {
        ShutdownMode = mode;
        TraceSource.TraceInformation(RuntimeAdapterTraceGroups.SystemStartup, "Server project '" + ProjectKey + "' start requested by Diagnostic Client.");

        OnRuntimeStatusChanged(RemServerRuntimeStatus.Starting, connectedClients?.Count ?? 0);
        var startInfo = await ProjectManager.StartProject(client.Id.ToString()).ConfigureAwait(false);
        OnRuntimeStatusChanged(startInfo.Status, GetConnectedClientsCount());
      }
    }

    /// <summary>
    /// Refuses to stop only when clients remain, the stop is not forced and the project is running.
    /// Example: two clients connected, running, forceShutdown false gives a log entry and no
    /// change. With forceShutdown true the project stops, both entries are cleared and
    /// ShutdownCompleted fires.
    /// </summary>
    public async Task DiagnosticStopAsync(ClientInfo client, bool forceShutdown)
    {
      using (TraceSource.GetMethodTracker<ProjectManager>())
      using (await startStopLock.LockAsync().ConfigureAwait(false))
      {
        if (ProjectManager == null)
          return;

        var runtimeStatus = await ProjectManager.CheckServerStatusAsync().ConfigureAwait(false);
        int connectedClientCount = GetConnectedClientsCount();
        var currentProjectName = ProjectManager.ActualProject;

        if (connectedClientCount > 0 && !forceShutdown && runtimeStatus.Running())
        {
          TraceSource.TraceInformation(RuntimeAdapterTraceGroups.SystemShutdown, $"Project '{currentProjectName}' can not be stopped by RuntimeControl Client:{client?.Alias}({client?.Id}), remaining clients: {connectedClientCount} status:{runtimeStatus}");
          return;
        }

        OnRuntimeStatusChanged(RemServerRuntimeStatus.Stopping, connectedClientCount);
        runtimeStatus = await ProjectManager.StopProject().ConfigureAwait(false);
        TraceSource.TraceVerbose(RuntimeAdapterTraceGroups.SystemShutdown, $"Project '{currentProjectName}' stopped at {DateTime.Now} by RuntimeControl Client:{client?.Alias}({client?.Id}) started at {ProjectManager.StartingTime}, remaining clients: {connectedClientCount}");

        OnRuntimeStatusChanged(runtimeStatus, connectedClientCount);
        connectedClients.Clear();
        OnShutdownCompleted();
      }
    }
    #endregion

    #region internal helpers
    /// <summary>
    /// Runs the synchronous action on the thread pool via Task.Run. The result is true on success
    /// and false when the interface is null or the action throws.
    /// </summary>
    private Task<bool> CallRuntimeAction<TItf>(TItf runtimeInterface, Action<TItf> actionCall, [CallerMemberName] string methodName = "") where TItf : class
    {
      return CallRuntimeActionAsync(runtimeInterface, itf => Task.Run(() => actionCall(itf)), methodName);
    }

    private async Task<bool> CallRuntimeActionAsync<TItf>(TItf runtimeInterface,
                                                          Func<TItf, Task> actionCall,
                                                          [CallerMemberName] string methodName = "") where TItf : class
    {
      // The tracker is disposed when the method ends, so it covers the awaited call as well as any
      // error trace.
      using (TraceSource.GetMethodTracker<TItf>(methodName))
      {
        if (runtimeInterface != null)
        {
          try
          {
            await actionCall(runtimeInterface);
            return true;
          }
          catch (Exception ex)
          {
            // Exceptions are traced in full under KernelFunctions and not rethrown, so callers see
            // only false.
            TraceSource.TraceException(RuntimeAdapterTraceGroups.KernelFunctions, $"{methodName} - {ex}");
          }
        }
        else
        {
          await TraceInterfaceErrorAsync<TItf>();
        }
        return false;
      }
    }

    /// <summary>
    /// Overload for delegates that already return a Task. It returns the same work as a plain Task
    /// and drops the success flag.
    /// </summary>
    private Task CallRuntimeFunction<TItf>(TItf runtimeInterface, Func<TItf, Task> functionCall, [CallerMemberName] string methodName = "") where TItf : class
    {
      return CallRuntimeActionAsync(runtimeInterface, functionCall, methodName);
    }

    /// <summary>
    /// On a null interface or an exception, array result types get a new empty array and all other
    /// types get default. Example: RemParameter[] gives a zero-length RemParameter array, int gives
    /// 0, and a class type gives null.
    /// </summary>
    private async Task<TResult> CallRuntimeFunctionAsync<TItf, TResult>(TItf runtimeInterface,
                                                                        Func<TItf, Task<TResult>> functionCall,
                                                                        [CallerMemberName] string methodName = "") where TItf : class
    {
      using (TraceSource.GetMethodTracker<TItf>(methodName))
      {
        if (runtimeInterface != null)
        {
          try
          {
            return await functionCall(runtimeInterface).ConfigureAwait(false);
          }
          catch (Exception ex)
          {
            // Unlike the action path, only the exception message is traced, under KernelEvents.
            TraceSource.TraceException(RuntimeAdapterTraceGroups.KernelEvents, methodName + " - " + ex.Message);
          }
        }
        else
        {
          await TraceInterfaceErrorAsync<TItf>();
        } 
        return typeof(TResult).IsArray && typeof(TResult).HasElementType
                ? (TResult)(object)Array.CreateInstance(typeof(TResult).GetElementType(), 0)
                : default;
      }
    }

    /// <summary>
    /// Reads the live runtime status so the trace shows which state the call arrived in.
    /// </summary>
    private async Task TraceInterfaceErrorAsync<TItf>()
    {
      var status = await GetRuntimeStatusAsync();
      Type itfType = typeof(TItf);
      TraceSource.WriteLine<TItf>(projectServersAreConnected ? DebugTraceLevel.Error : DebugTraceLevel.Verbose,
                                      $"Calling Server Adapter function while system is in '{status}'. {itfType.Name} is not available.");
    }

    /// <summary>
    /// Traces any exception from the action under KernelEvents instead of letting it propagate to
    /// the caller.
    /// </summary>
    private void SafeInvokeAction<T>(T value, Action<T> action, [CallerMemberName] string methodName = "")
    {
      try { action(value); }
      catch (Exception ex)
      {
        TraceSource.TraceException(RuntimeAdapterTraceGroups.KernelEvents, $"{methodName} - {ex.Message}");
      }
    }

    private Task<TResult> CallRuntimeFunction<TItf, TResult>(TItf runtimeInterface,
                                                             Func<TItf, TResult> functionCall,
                                                             [CallerMemberName] string methodName = "") where TItf : class
    {
      // Runs the synchronous function on the thread pool and inherits the failure handling of
      // CallRuntimeFunctionAsync.
      return CallRuntimeFunctionAsync(runtimeInterface, itf => Task.Run(() => functionCall(itf)), methodName);
    }

    /// <summary>
    /// The event-args factory is invoked only when there are subscribers. An exception from the
    /// factory or a handler is traced. For a multicast handler, one subscriber throwing stops the
    /// subscribers after it from being called.
    /// </summary>
    private void ForwardEvent<T>(System.EventHandler<T> eventHandler,
                                 Func<T> getEventArgs,
                                 [CallerMemberName] string methodName = "") where T : EventArgs
    {
      using (TraceSource.GetMethodTracker<T>(methodName))
      {
        if (eventHandler == null) return;

        try { eventHandler(this, getEventArgs()); }
        catch (Exception ex)
        {
          TraceSource.TraceException(RuntimeAdapterTraceGroups.KernelEvents, $"{methodName} - {ex}");
        }
      }
    }
    #endregion
  }
}
