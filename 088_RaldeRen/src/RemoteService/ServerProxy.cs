/*
 * Abstract base for server proxies that relays a runtime server adapter's events and callbacks to
 * an IPDBLinkEventForwarder, stamping each forwarded event with this server's Name. Subclasses
 * supply the adapter, connection state and remote-object operations through the abstract and
 * virtual hooks, and the public methods only delegate to them. A non-null EventForwarder is the
 * attached state: AttachToRuntimeEvents sets it after subscribing, and DetachFromRuntimeEvents and
 * PrepareShutdown unsubscribe and clear it. Handlers forward through a null-conditional call, so
 * events that arrive while detached are dropped.
 */
namespace RaldeRen.RemoteService
{
  using System;
  using System.Linq;
  using RaldeRen.Communication;
  using RaldeRen.Diagnostics;
  using RaldeRen.PDBLink;
  using RaldeRen.ProjectFileModel;
  using RaldeRen.Runtime;
  using System.Threading.Tasks;
  using System.Threading;

  [global::System.Serializable]
  internal abstract class ServerProxy : IServerProxy
  {
    /// <summary>
    /// When this is null, attaching, detaching and forwarding setup return without doing anything.
    /// </summary>
    public abstract IServerAdapter Server { get; }

    internal abstract void ClearRuntime();

    protected abstract Task<bool> OnCreateRuntimeConnectionAsync(LocalServerManagerProxy localServerManagerProxy, 
        CancellationToken ct);

    protected abstract bool OnGetIsConnected();

    /// <summary>
    /// Name of the server
    /// </summary>
    public string Name => Configuration == null ? string.Empty : Configuration.Name;

    /// <summary>
    /// Current Client Settings (only available while running)
    /// </summary>
    public ClientSettings Settings { get; private set; }

    /// <summary>
    /// Can be null, in which case Name is an empty string.
    /// </summary>
    public ServerProjectConfig Configuration { get; private set; }

    /// <summary>
    /// Attached state is not stored separately; it follows from EventForwarder being set.
    /// </summary>
    public bool EventsAreAttached => EventForwarder != null;

    protected IPDBLinkEventForwarder EventForwarder { get; set; }

    protected ServerProxy(ClientSettings settings, ServerProjectConfig serverConfig)
    {
      Configuration = serverConfig;
      Settings = settings;
    }

    /// <summary>
    /// The default hooks return null, default or false, so a subclass that does not override them
    /// gives those values to the public wrappers below.
    /// </summary>
    protected virtual ChannelClient OnGetChannelClient()
    {
      return null;
    }

    protected virtual T OnGetRemoteObject<T>(string name, bool useServerProjectId)
    {
      return default(T);
    }

    protected virtual Task<T> OnGetRemoteObjectAsync<T>(string name, bool useServerProjectId)
    {
      return Task.FromResult(default(T));
    }

    protected virtual object OnRegisterRemoteObject<T>(T serverObject, string name)
    {
      return null;
    }

    protected virtual bool OnUnregisterRemoteObject<T>(T serverObject)
    {
      return false;
    }

    protected virtual string[] OnGetRemoteObjectNames<T>(bool useServerProjectId)
    {
      return null;
    }

    public void AttachToRuntimeEvents(IPDBLinkEventForwarder eventForwarder)
    {
      // Read once so the same adapter is used for subscribing and for the rollback in the catch
      // block.
      var remoteServer = this.Server;
      if (remoteServer == null)
      {
        return;
      }

      try
      {
        // EventsAreAttached is read before EventForwarder is assigned, so on a second call it is
        // true, the default hook skips subscribing again, and only the forwarder is replaced.
        OnAttachToRuntimeEvents(remoteServer, EventsAreAttached);

        // Assigned only after subscribing succeeds, so a failed attach never reads as attached.
        EventForwarder = eventForwarder;
      }
      catch
      {
        // Handlers attached before the failure are removed again, so a later call does not add them twice.
        OnDetachFromRuntimeEvents(remoteServer);
        EventForwarder = null;
        throw;
      }
    }

    /// <summary>
    /// Main attachment function for runtime events. Called from <see cref="AttachToRuntimeEvents" />
    /// if attaching is needed.
    /// If attachment needs to be performed in a more specialized way, the corresponding event primitive
    /// can be overridden.
    /// </summary>
    /// <param name="serverAdapter">Runtime serverAdapter </param>
    /// <param name="isAttachToRuntimeEventsCalled">Indicates whether the events are already attached.
    /// </param>
    protected virtual void OnAttachToRuntimeEvents(IServerAdapter serverAdapter, bool isAttachToRuntimeEventsCalled)
    {
      // Prevents each handler from being added a second time.
      if (isAttachToRuntimeEventsCalled)
      {
        return;
      }

      serverAdapter.StorageChanged += OnStorageChangedEvent;
      serverAdapter.UsersModified += OnUsersModified;
      serverAdapter.RightsModified += OnRightsModified;
      serverAdapter.GroupsModified += OnGroupsModified;
      serverAdapter.RecipeLockChanged += OnRecipeLockStateChanged;
      serverAdapter.ArchiveFileChanged += OnArchiveFileChanged;
      serverAdapter.LoggingEventsModified += OnLoggingEventsModified;
      serverAdapter.LoggingCategoriesModified += OnLoggingCategoriesModified;

      // Callback registrations are tied to this client's information, and the matching Unregister
      // calls in OnDetachFromRuntimeEvents pass the same information.
      serverAdapter.RegisterVariableValuesChangeHandler(Settings.GetClientInformation(), OnVariableChanges);

      serverAdapter.RegisterTrendDataRecordedHandler(Settings.GetClientInformation(), OnTrendDataRecorded);

      serverAdapter.RegisterRecipeBufferCallbackHandler(Settings.GetClientInformation(), OnRecipeBufferChanged);

      serverAdapter.RegisterTextFormatsChangedHandler(Settings.GetClientInformation(), OnTextFormatsChanged);
    }

    public void DetachFromRuntimeEvents()
    {
      var remoteServer = Server;

      // Nothing to undo when there is no adapter or nothing was attached.
      if (remoteServer == null || !EventsAreAttached)
      {
        return;
      }

      try
      {
        OnDetachFromRuntimeEvents(remoteServer);
      }
      finally
      {
        // In finally, so the proxy reads as detached even if the hook throws.
        EventForwarder = null;
      }
    }

    protected virtual void OnDetachFromRuntimeEvents(IServerAdapter serverAdapter)
    {
      if (serverAdapter == null)
      {
        return;
      }

      // Each removal is wrapped separately, so one failure does not stop the remaining ones.
      SafeDetachEvent(() => serverAdapter.StorageChanged -= OnStorageChangedEvent);
      SafeDetachEvent(() => serverAdapter.UsersModified -= OnUsersModified);
      SafeDetachEvent(() => serverAdapter.RightsModified -= OnRightsModified);
      SafeDetachEvent(() => serverAdapter.GroupsModified -= OnGroupsModified);
      SafeDetachEvent(() => serverAdapter.RecipeLockChanged -= OnRecipeLockStateChanged);
      SafeDetachEvent(() => serverAdapter.ArchiveFileChanged -= OnArchiveFileChanged);
      SafeDetachEvent(() => serverAdapter.LoggingEventsModified -= OnLoggingEventsModified);
      SafeDetachEvent(() => serverAdapter.LoggingCategoriesModified -= OnLoggingCategoriesModified);

      SafeDetachEvent(() => serverAdapter.UnregisterVariableValuesChangeHandler(Settings.GetClientInformation()));
      SafeDetachEvent(() => serverAdapter.UnregisterTrendDataRecordedHandler(Settings.GetClientInformation()));

      // The alarm handler is registered by OnConnectToAlarmServer, not by OnAttachToRuntimeEvents,
      // but it is removed here with the others.
      SafeDetachEvent(() => serverAdapter.UnregisterAlarmsChangeHandlerAsync(Settings.GetClientInformation()));
      SafeDetachEvent(() => serverAdapter.UnregisterRecipeBufferCallbackHandler(Settings.GetClientInformation()));
      SafeDetachEvent(() => serverAdapter.UnregisterTextFormatsChangedHandler(Settings.GetClientInformation()));
    }

    /// <summary>
    /// Swallows every exception from the action.
    /// </summary>
    private static void SafeDetachEvent(Action action)
    {
      try
      {
        action();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// The base shutdown step only detaches from runtime events.
    /// </summary>
    public virtual void PrepareShutdown()
    {
      DetachFromRuntimeEvents();
    }

    public Task ConnectToAlarmServerAsync()
    {
      // Server is passed as is; if it is null, the call inside Task.Run throws and the returned
      // task faults.
      return OnConnectToAlarmServer(Server);
    }

    protected virtual Task OnConnectToAlarmServer(IServerAdapter serverAdapter)
    {
      // Task.Run moves the alarm handler registration off the caller's thread.
      return Task.Run(() =>
        serverAdapter.RegisterAlarmsChangeHandler(Settings.GetClientInformation(), OnChangeAlarmCallback));
    }

    #region Runtime Event handling

    /// <summary>
    /// Success is always reported as true; the changes array is passed on as received.
    /// </summary>
    public virtual void OnVariableChanges(RemVariableValueChange[] changes)
    {
      EventForwarder?.FireValueChange(new PDBValueChangeEventArgs
      {
        Server = Name,
        Success = true,
        ChangedValues = changes
      });
    }

    public virtual void OnChangeAlarmCallback(RemAlarmStateInfo[] stateInfos)
    {
      EventForwarder?.FireChangedAlarms(new PDBChangeAlarmEventArgs { Server = Name, Alarms = stateInfos });
    }

    public virtual void OnStorageChangedEvent(object sender, RemStorageChangedEventArgs e)
    {
      EventForwarder?.FireStorageChanged(new PDBStorageChangedEventArgs
      {
        Server = Name,
        ServerName = e.ServerName,
        StorageHandlerName = e.StorageHandlerName,
        Current = e.Current,
        Previous = e.Previous,
        UserName = e.UserName,
        MachineName = e.MachineName,
        Action = e.Action
      });
    }

    public virtual void OnRightsModified(object sender, RemRightsModifiedEventArgs e)
    {
      EventForwarder?.FireRightsModified(new PDBRightsModifiedEventArgs { Server = Name, Rights = e.Rights, Cause = e.Cause });
    }

    public virtual void OnGroupsModified(object sender, RemGroupsModifiedEventArgs e)
    {
      EventForwarder?.FireGroupsModified(new PDBGroupsModifiedEventArgs { Server = Name, Groups = e.Groups, Cause = e.Cause });
    }

    public virtual void OnUsersModified(object sender, RemUsersModifiedEventArgs e)
    {
      EventForwarder?.FireUsersModified(new PDBUsersModifiedEventArgs { Server = Name, Users = e.Users, Cause = e.Cause });
    }

    public virtual void OnRecipeLockStateChanged(object sender, RemRecipeLockChangedEventArgs e)
    {
      // Unlocked unless the event says locked; then the owner is compared with this client's
      // ClientInfoId as a string, e.g. an equal string gives LockedByThisClient and any other
      // owner gives LockedByOtherClient.
      var lockState = RemRecipeLockState.Unlocked;
      if (e.Locked)
      {
        if (Settings.ClientInfoId.ToString() == e.Owner)
        {
          lockState = RemRecipeLockState.LockedByThisClient;
        }
        else
        {
          lockState = RemRecipeLockState.LockedByOtherClient;
        }
      }
      EventForwarder?.FireRecipeLockStateChanged(new PDBRecipeLockStateChangedEventArgs
      {
        Server = Name,
        Class = e.ClassName,
        LockState = lockState
      });
    }

    /// <summary>
    /// Fires one forwarder event per callback entry, so an empty array fires nothing.
    /// </summary>
    private void OnRecipeBufferChanged(RemRecipeCallbackData[] datas)
    {
      foreach (var data in datas)
      {
        EventForwarder?.FireRecipeTriggered(new PDBRecipeTriggeredEventArgs
        {
          Server = Name,
          Action = data.Action,
          Result = data.Result,
          Source = data.Source
        });
      }
    }

    public virtual void OnTrendDataRecorded(RemTrendDataChanges trendDataChanges)
    {
      EventForwarder?.FireTrendDataRecorded(new PDBTrendDataRecordedEventArgs
      {
        Server = Name,
        Archive = trendDataChanges.Archive,
        Data = trendDataChanges.Data
      });
    }

    public virtual void OnArchiveFileChanged(object sender, RemArchiveFileChangedEventArgs e)
    {
      EventForwarder?.FireArchiveFileChanged(new PDBArchiveFileChangedEventArgs
      {
        Server = Name,
        ArchiveName = e.ArchiveName,
        Cause = e.Cause
      });
    }

    public virtual void OnTextFormatsChanged(int[] lcids)
    {
      EventForwarder?.FireTextFormatsChanged(new PDBTextFormatsChangedEventArgs
      {
        Server = Name,
        LCIDs = lcids
      });
    }

    private void OnLoggingCategoriesModified(object sender, RemLoggingCategoryModifiedEventArgs e)
    {
      EventForwarder?.FireLoggingCategoriesModified(new PDBLoggingCategoriesModifiedEventArgs
      {
        Server = Name,
        Cause = e.Cause,
        LoggingCategory = e.LoggingCategory,
        ModifiedBy = e.ModifiedBy
      });
    }

    private void OnLoggingEventsModified(object sender, RemLoggingEventsModifiedEventArgs e)
    {
      EventForwarder?.FireLoggingEventsModified(new PDBLoggingEventsModifiedEventArgs
      {
        Server = Name,
        Cause = e.Cause,
        LoggingEvents = e.LoggingEvents,
        ModifiedBy = e.ModifiedBy
      });
    }

    #endregion Runtime Event Handling


    /// <summary>
    /// The public members from here on only delegate to the matching hooks, so behaviour comes
    /// entirely from the subclass or the defaults above.
    /// </summary>
    public Task<bool> CreateRuntimeConnectionAsync(LocalServerManagerProxy localServerManagerProxy, 
        CancellationToken ct)
    {
      return OnCreateRuntimeConnectionAsync(localServerManagerProxy, ct);
    }

    /// <summary>
    /// Evaluated through the hook on every read; the result is not cached.
    /// </summary>
    public bool IsConnected => OnGetIsConnected();

    public ChannelClient GetChannelClient()
    {
      return OnGetChannelClient();
    }

    public T GetRemoteObject<T>(string name, bool useServerProjectId)
    {
      return this.OnGetRemoteObject<T>(name, useServerProjectId);
    }

    public Task<T> GetRemoteObjectAsync<T>(string name, bool useServerProjectId) 
    {
      return this.OnGetRemoteObjectAsync<T>(name, useServerProjectId);
    }

    public object RegisterRemoteObject<T>(T serverObject, string name)
    {
      return this.OnRegisterRemoteObject(serverObject, name);
    }

    public bool UnregisterRemoteObject<T>(T serverObject)
    {
      return this.OnUnregisterRemoteObject(serverObject);
    }

    public string[] GetRemoteObjectNames<T>(bool useServerProjectId)
    {
      return this.OnGetRemoteObjectNames<T>(useServerProjectId);
    }
  }
}
