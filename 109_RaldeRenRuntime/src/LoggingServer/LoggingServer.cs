/*
 * Holds the logging configuration, a tree of categories with events kept in `System`, answers
 * queries on it, applies changes to it, and turns log entries into storable entries for storage
 * handlers. `OnCreateAsync` registers the instance with `ObjectService`. `OnInitAsync` resolves
 * the language server and the storage handler manager, then creates one handler per configured
 * entry. `OnExitAsync` disposes the handlers. The configuration query and change methods work
 * under `projectFileLock`. Changes are optionally recorded in `RuntimeObjects` and saved after the
 * lock is released, then a modified event is raised. `LogAsync` checks each entry against its
 * category and event, builds storable entries with localized texts, and posts each one to the
 * handlers its event resolves to.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.Parameter;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;
using RaldeRen.Async;
using RaldeRen.Diagnostics;
using RaldeRen.SystemLogging;

namespace RaldeRen.Runtime.LoggingServer
{
  /// <summary>
  /// Registered under two of its three interfaces in `OnCreateAsync`, so other servers reach the
  /// same instance through `ObjectService`.
  /// </summary>
  public class LoggingServer : RuntimeServerAsync<LoggingSystem, LoggingServerTraceGroups>
    , ILoggingServer, IServerWithStorageHandler, ISystemLoggingServer
  {
    #region events

    public event EventHandler<LoggingDataToStoreRequestEventArgs> LoggingDataToStoreRequested;
    /// <summary>
    /// Raised after `AddEventsAsync` and event-level activation changes, outside the lock and after
    /// any save, and only when at least one event item was affected.
    /// </summary>
    public event EventHandler<RemLoggingEventsModifiedEventArgs> LoggingEventsModified;
    /// <summary>
    /// Raised after `AddCategoryAsync` and after `SetLoggingActivationsAsync` when it ends with no
    /// event items.
    /// </summary>
    public event EventHandler<RemLoggingCategoryModifiedEventArgs> LoggingCategoryModified;
    #endregion

    #region fields
    /// <summary>
    /// Resolved in `OnInitAsync`; if it cannot be resolved there, initialization reports
    /// `ErrorOnStarting` and no handlers are created.
    /// </summary>
    private IStorageHandlerManager storageHandlerManager;
    /// <summary>
    /// Filled once in `OnInitAsync`, in the order of `System.StorageHandlerConfigurations`, so the
    /// first entry supplies the default handler name; entries are matched by `Name` when posting.
    /// </summary>
    private readonly List<ILoggingStorageHandler> historicalStorageHandlers = new List<ILoggingStorageHandler>();

    /// <summary>
    /// Serializes access to the category tree between the query and change methods; every holder
    /// releases it before `RuntimeObjects.Save` and before modified events are raised.
    /// </summary>
    private readonly AsyncLock projectFileLock = new AsyncLock();
    #endregion

    #region public properties
    /// <summary>
    /// May be null, since `OnInitAsync` does not check it; `CreateStorableLoggingEntryAsync` then
    /// leaves localized texts null.
    /// </summary>
    internal LanguageServer.ILanguageServer LanguageServer
    {
      get;
      private set;
    }

    /// <summary>
    /// Falls back to the fixed value 1033 when `System` is null; an `Lcid` of zero from a caller is
    /// replaced by this value.
    /// </summary>
    internal int SystemLcid =>
      System?.GetSystemLcid() ?? 1033;

    #endregion public properties

    #region ctor

    /// <summary>
    /// Creates a new instance of the logging server.
    /// </summary>
    public LoggingServer() : base(RemRaldeRenServers.LoggingServer, @"RaldeRen Logging Server", new Version(1, 0), true)
    {
    }
    #endregion

    #region base class overrides

    protected override Task<RemServerRuntimeStatus> OnCreateAsync()
    {
      // The same instance serves both interfaces; the factory returns the `Loaded` status without
      // awaiting anything.
      ObjectService.RegisterObject<ILoggingServer>(this);
      ObjectService.RegisterObject<ISystemLoggingServer>(this);
      return Task.FromResult(RemServerRuntimeStatus.Loaded);
    }

    protected override async Task<RemServerRuntimeStatus> OnInitAsync()
    {
      // Unlike the storage handler manager below, a missing language server does not stop startup.
      LanguageServer = ObjectService.GetObject<LanguageServer.ILanguageServer>();
      storageHandlerManager = ObjectService.GetObject<IStorageHandlerManager>();
      if (storageHandlerManager == null)
        return RemServerRuntimeStatus.ErrorOnStarting;

      // Handlers are created one after another, so list order matches configuration order.
      foreach (var internalFileConfig in System.StorageHandlerConfigurations)
      {
        var fileManager = await storageHandlerManager.CreateStorageHandlerAsync<ILoggingStorageHandler>(this, internalFileConfig).ConfigureAwait(false);
        historicalStorageHandlers.Add(fileManager);
      }

      return RemServerRuntimeStatus.Started;
    }

    /// <summary>
    /// Handlers that do not implement `IDisposable` are left alone; the list itself is not cleared.
    /// </summary>
    protected override Task<RemServerRuntimeStatus> OnExitAsync()
    {
      // destroy objects. disposable objects will be disposed.
      foreach (var element in historicalStorageHandlers)
      {
        (element as IDisposable)?.Dispose();
      }

      return Task.FromResult(RemServerRuntimeStatus.OnExit);
    }
    #endregion

    #region ILoggingServer implementation

    public async Task<string[]> GetCategoryFullNamesAsync()
    {
      using var _ = await projectFileLock.LockAsync().ConfigureAwait(false);
      // Walks the nested `Categories` of each category, so child categories are returned as well,
      // each by its dot-separated full name.
      var result = System.Categories.SelectFromFlattenHierarchy(category => category.Categories,
        category => category.GetFullName());
      return result.ToArray();
    }

    public async Task<string[]> GetEventNamesAsync(string categoryFullName)
    {
      // A null or empty name returns an empty array without taking the lock; an unknown category
      // yields null through the null-conditional.
      if (string.IsNullOrEmpty(categoryFullName))
        return new string[0];

      using var _ = await projectFileLock.LockAsync().ConfigureAwait(false);
      var category = System.GetCategory(categoryFullName);
      return
        category?.Events.Select(e => e.Name).ToArray();
    }

    public async Task<RemLoggingCategory[]> GetCategoriesAsync(string[] categoryFullNames)
    {
      using var _ = await projectFileLock.LockAsync().ConfigureAwait(false);

      // A null or empty `categoryFullNames` returns only the top-level categories, not their
      // children; otherwise one result is produced per requested name, in the order given.
      var result =
        (categoryFullNames.IsNotNullOrEmpty()
          ? from fullname in categoryFullNames
            select System.GetCategory(fullname).ToRemLoggingCategory()
          : from category in System.Categories
            select category.ToRemLoggingCategory()).ToArray();

      return result;
    }

    public async Task<RemEventCollection> GetEventsAsync(string categoryFullName, string[] eventNames)
    {
      // Null or empty name gives an empty collection; an unknown category is traced and returns
      // null.
      if (string.IsNullOrEmpty(categoryFullName))
        return new RemEventCollection { Events = new RemLoggingEvent[0] };

      using var _ = await projectFileLock.LockAsync().ConfigureAwait(false);
      var category = System.GetCategory(categoryFullName);
      if (category == null)
      {
        TraceSource.WriteLine(DebugTraceLevel.Error, LoggingServerTraceGroups.ReadConfiguration, "Category '" + categoryFullName + "' does not exist");
        return null;
      }

      // A null `eventNames` selects every event of the category; requested names that do not exist
      // are silently omitted.
      var events = from logEvent in category.Events
                   where eventNames is null || eventNames.Contains(logEvent.Name)
                   select logEvent.ToRemLoggingEvent();

      return new RemEventCollection
      {
        CategoryFullName = category.GetFullName(),
        Events = category == null ? null : events.ToArray()
      };
    }

    /// <summary>
    /// Finds the collection a new category must be added to. For example, "A.B.C" cuts at the last
    /// dot to "A.B", and that category's `Categories` is returned; "A" has no dot and maps to
    /// `System.Categories`. Returns null when the parent is unknown.
    /// </summary>
    private CategoryCollection GetParentsChildCategoryCollection(string categoryFullName)
    {
      // check if we have a base category or a child category
      if (!categoryFullName.Contains('.'))
      {
        // we have a base category
        return System.Categories;
      }

      // we have a child category
      var parentCategoryFullname =
          categoryFullName.Substring(0, categoryFullName.LastIndexOf('.'));

      // get parent from parentFullname
      var parent = System.GetCategory(parentCategoryFullname);
      return parent?.Categories;
    }

    /// <summary>
    /// Rejects duplicates and missing parents under the lock and returns false without raising an
    /// event. Otherwise the category is attached to its parent's collection and, when `store` is
    /// set, registered and saved after the lock is released. It then traces and raises
    /// `LoggingCategoryModified`.
    /// </summary>
    public async Task<bool> AddCategoryAsync(ExecutingUserInfo userInfo, RemLoggingCategoryDefinition remLogCategory,
      bool store)
    {
      Category category;

      using (_ = await projectFileLock.LockAsync().ConfigureAwait(false))
      {
        var existingCategory = System.GetCategory(remLogCategory.FullName);
        if (existingCategory != null)
        {
          // category already exists
          TraceSource.WriteLine(DebugTraceLevel.Error, LoggingServerTraceGroups.ChangeCategories, "Category already exists");
          return false;
        }

        var categoryCollection = GetParentsChildCategoryCollection(remLogCategory.FullName);
        if (categoryCollection == null)
        {
          TraceSource.WriteLine(DebugTraceLevel.Error, LoggingServerTraceGroups.ChangeCategories, "Parent category does not exist");
          return false;
        }

        // Only the last dot segment becomes the `Name`, so "A.B" yields "B" stored under "A"; a
        // null handler-name list becomes an empty list.
        category = new Category
        {
          Name = remLogCategory.FullName.Split('.').Last(),
          Enabled = remLogCategory.Enabled,
          StorageHandlerNames = remLogCategory.StorageHandlerNames?.ToList() is List<string> shList ? shList : []
        };

        if (remLogCategory.AttachedParameters != null)
          category.AttachedParameters.AddRange(remLogCategory.AttachedParameters.Select(p => p.ToParameterBase()));

        categoryCollection?.Add(category);
      }

      // Saving happens outside the lock, so other readers are not blocked while the project file
      // is written.
      if (store)
      {
        RuntimeObjects.Add(category);
        RuntimeObjects.Save();
      }

      TraceSource.WriteLine(DebugTraceLevel.Success, LoggingServerTraceGroups.ChangeCategories, "Successfully added category '{0}'", remLogCategory.FullName);

      FireLoggingCategoryModifiedEvent(userInfo.UserName, RemItemModifiedCause.Added, category);
      return true;
    }

    private void FireLoggingCategoryModifiedEvent(string userName, RemItemModifiedCause cause, Category category)
    {
      LoggingCategoryModified?.Invoke(this,
        new RemLoggingCategoryModifiedEventArgs()
        { LoggingCategory = category.ToRemLoggingCategoryDefinition(), ModifiedBy = userName, Cause = cause });
    }

    /// <summary>
    /// Adds each event whose name is not yet in the category and returns true even if every one was
    /// skipped. In that case no event is raised, because the fire helper ignores an empty array.
    /// </summary>
    public async Task<bool> AddEventsAsync(ExecutingUserInfo userInfo, string categoryFullName,
      RemLoggingEvent[] logEvents, bool store)
    {
      var eventItems = new List<EventItem>();

      using (_ = await projectFileLock.LockAsync().ConfigureAwait(false))
      {
        var parentCategory = System.GetCategory(categoryFullName);
        if (parentCategory == null)
        {
          TraceSource.WriteLine(DebugTraceLevel.Error, LoggingServerTraceGroups.ChangeEvents, "Parent category does not exist");
          return false;
        }

        // ignore events which already exist for this category (to avoid exceptions in DataAccess)
        foreach (var logEvent in logEvents.Where(evt => !parentCategory.Events.Contains(evt.Name)))
        {
          var item = new EventItem
          {
            Name = logEvent.Name,
            Enabled = logEvent.Enabled
          };
          if (logEvent.AttachedParameters != null)
            item.AttachedParameters.AddRange(logEvent.AttachedParameters.Select(p => p.ToParameterBase()));
          parentCategory.Events.Add(item);
          eventItems.Add(item);
          // Only the item is registered here; the save runs once after the lock.
          if (store)
          {
            RuntimeObjects.Add(item);
          }
        }
      }

      if (store)
      {
        RuntimeObjects.Save();
      }

      FireLoggingEventsModifiedEvent(userInfo.UserName, RemItemModifiedCause.Added, eventItems.ToArray());

      return true;
    }

    /// <summary>
    /// Null or empty input raises nothing. The category name is taken from the first item's parent;
    /// both callers pass items from a single category.
    /// </summary>
    private void FireLoggingEventsModifiedEvent(string userName, RemItemModifiedCause cause, EventItem[] eventItems)
    {
      if (eventItems.IsNullOrEmpty())
        return;

      LoggingEventsModified?.Invoke(this, new RemLoggingEventsModifiedEventArgs()
      {
        LoggingEvents = new RemEventCollection
        {
          CategoryFullName = eventItems.First().Parent.GetFullName(),
          Events = (from eventItem in eventItems
                    select eventItem.ToRemLoggingEvent()).ToArray(),
        },
        ModifiedBy = userName, Cause = cause
      });
    }
    #endregion ILoggingServer implementation

    /// <summary>
    /// `eventNames` is required here, not optional as in `GetEventsAsync`; the result follows the
    /// order of `category.Events` and omits unknown names.
    /// </summary>
    public async Task<RemEventActivationCollection> GetEventActivationsAsync(string categoryFullName, string[] eventNames)
    {
      using var _ = await projectFileLock.LockAsync().ConfigureAwait(false);
      var category = System.GetCategory(categoryFullName);
      if (category == null)
      {
        TraceSource.WriteLine(DebugTraceLevel.Error, LoggingServerTraceGroups.ReadConfiguration,
          "Category '" + categoryFullName + "' does not exist");
        return null;
      }

      var result = new RemEventActivationCollection()
      {
        CategoryFullName = categoryFullName,
        EventActivations =
          (from eventItem in category.Events
           where eventNames.Contains(eventItem.Name)
           select new RemEventActivation { EventName = eventItem.Name, Enabled = eventItem.Enabled })
          .ToArray()
      };
      return result;
    }

    public async Task<RemCategoryActivation> GetCategoryActivationAsync(string categoryFullName)
    {
      using var _ = await projectFileLock.LockAsync().ConfigureAwait(false);
      var category = System.GetCategory(categoryFullName);
      if (category == null)
      {
        TraceSource.WriteLine(DebugTraceLevel.Error, LoggingServerTraceGroups.ReadConfiguration,
          "Category '" + categoryFullName + "' does not exist");
        return null;
      }
      var result = new RemCategoryActivation
      {
        CategoryFullName = categoryFullName,
        Enabled = category.Enabled
      };
      return result;
    }

    /// <summary>
    /// An empty or null `EventNames` toggles the category itself; otherwise only the listed events
    /// change. Unknown names are traced and skipped. With `store`, each change is recorded through
    /// `RuntimeObjects.Change`, and one `Save` runs after the lock is released.
    /// </summary>
    public async Task<bool> SetLoggingActivationsAsync(ExecutingUserInfo userInfo, RemLogActivation activations, bool store)
    {
      Category category;
      EventItem[] evItms = null;

      using (_ = await projectFileLock.LockAsync().ConfigureAwait(false))
      {
        category = System.GetCategory(activations.CategoryFullName);
        if (category == null)
        {
          TraceSource.WriteLine(DebugTraceLevel.Error, LoggingServerTraceGroups.ChangeEvents,
            "Category " + activations.CategoryFullName + " not found");
          return false;
        }

        if (activations.EventNames.IsNullOrEmpty())
        {
          category.Enabled = activations.Enabled;
          if (store)
          {
            RuntimeObjects.Change(category, nameof(category.Enabled), category.Enabled);
          }
        }
        else
        {
          // Used in the `where` clause: `||` calls it only for missing names, and returning false
          // drops that name from the result.
          bool TraceIfNotFound(string name)
          {
            TraceSource.WriteLine(DebugTraceLevel.Error, LoggingServerTraceGroups.ChangeEvents,
              "Cannot change activation of event '" + name + "' in category '" + category.GetFullName() + "'! Event does not exist.");
            return false;
          }

          // Order follows `activations.EventNames`; a name listed twice yields the same item
          // twice.
          evItms =
            (from name in activations.EventNames
             where category.Events.Contains(name) || TraceIfNotFound(name)
             let evt = category.Events[name]
             select evt).ToArray();
          foreach (var evItm in evItms)
          {
            evItm.Enabled = activations.Enabled;
            if (store)
            {
              RuntimeObjects.Change(evItm, nameof(evItm.Enabled), evItm.Enabled);
            }

            TraceSource.WriteLine(DebugTraceLevel.Success, LoggingServerTraceGroups.ChangeEvents,
              "State of event '{0}.{1}' changed to {2}", category.GetFullName(), evItm.Name, evItm.Enabled);
          }
        }
      }

      if (store)
      {
        RuntimeObjects.Save();
      }

      // No event items means either the category path ran or no listed name existed; both cases
      // raise the category event with cause `Changed`.
      if (evItms.IsNullOrEmpty())
        FireLoggingCategoryModifiedEvent(userInfo.UserName, RemItemModifiedCause.Changed, category);
      else
        FireLoggingEventsModifiedEvent(userInfo.UserName, RemItemModifiedCause.Changed, evItms);

      return true;
    }

    public async Task<RemLogSuccess[]> LogAsync(ExecutingUserInfo userInfo, RemLoggingEntry[] logEntries)
    {
      // Index-aligned with `logEntries`. Slots for rejected entries stay null, and
      // `PostStorableEntriesToStorageHandlers` skips them.
      var storableLoggingEntries = new StorableLoggingEntry[logEntries.Length];

      var logResults = await CreateStorableLoggingEntriesInternalAsync(userInfo, logEntries, storableLoggingEntries).ConfigureAwait(false);
      PostStorableEntriesToStorageHandlers(storableLoggingEntries);

      return logResults;
    }

    public string GetDefaultStorageHandlerName()
    {
      // Returns the fixed text "UNDONE" when no handler was created.
      return historicalStorageHandlers?.FirstOrDefault()?.Name ?? "UNDONE";
    }

    public string[] GetStorageHandlerNames()
    {
      return historicalStorageHandlers?.Select(sh => sh.Name)?.ToArray() ?? new string[0];
    }

    private void PostStorableEntriesToStorageHandlers(StorableLoggingEntry[] storableLoggingEntries)
    {
      foreach (var entry in storableLoggingEntries)
      {
        if (entry == null)
          continue;

        // A handler name with no matching handler in the list is ignored.
        foreach (var storageHandlerName in GetStorageHandlerNamesForLoggingEntry(entry))
          CallInHistoricalStorageHandler(storageHandlerName, handler => handler.PostSaveEntry(entry));
      }
    }

    /// <param name="userInfo">Informs about current executing user and locale properties</param>
    /// <returns>the logging result of each entry</returns>
    private async Task<RemLogSuccess[]> CreateStorableLoggingEntriesInternalAsync(ExecutingUserInfo userInfo,
      RemLoggingEntry[] logEntries, StorableLoggingEntry[] storableLoggingEntries)
    {
      // A user `Lcid` of zero means the caller gave no locale, so the system value is used for
      // parameter conversion and texts.
      var currentLcid = userInfo.Lcid == 0 ? SystemLcid : userInfo.Lcid;
      var logResults = new RemLogSuccess[logEntries.Length];

      var index = 0;
      // Checks run in a fixed order: unknown category, then unknown event, then disabled category
      // or event; only an entry that passes all three gets a storable entry. For example, an
      // existing event in a disabled category yields `Disabled` with a null slot.
      foreach (var logEntry in logEntries)
      {
        var category = System.GetCategory(logEntry.CategoryFullName);
        if (category == null)
        {
          TraceSource.WriteLine(DebugTraceLevel.Error, LoggingServerTraceGroups.StoreEntry, "Unknown Category '" + logEntry.CategoryFullName + "'");
          logResults[index] = RemLogSuccess.UnknownCategory;
        }
        else
        {
          var eventDef = System.GetEvent(logEntry.CategoryFullName, logEntry.EventName);
          if (eventDef == null)
          {
            TraceSource.WriteLine(DebugTraceLevel.Error, LoggingServerTraceGroups.StoreEntry, $"Unknown Event '{logEntry.CategoryFullName}.{logEntry.EventName}'");
            logResults[index] = RemLogSuccess.UnknownEvent;
          }
          else if (!category.Enabled || !eventDef.Enabled)
          {
            logResults[index] = RemLogSuccess.Disabled;
          }
          else
          {
            logResults[index] = RemLogSuccess.Succeeded;

            // Converts the raw values according to the event's attached parameter definitions,
            // localized with `currentLcid`.
            var parameterValues = await eventDef.AttachedParameters.ToParameterValueCollectionAsync(logEntry.ParameterValues,
              LocalizationValuesService, currentLcid).ConfigureAwait(false);

            storableLoggingEntries[index] = await CreateStorableLoggingEntryAsync(eventDef, parameterValues.ToArray(),
              currentLcid, userInfo.MachineName, userInfo.UserName, logEntry.NoteText, logEntry.Timestamp).ConfigureAwait(false);
          }
        }

        index++;
      }

      return logResults;
    }

    private async Task<StorableLoggingEntry> CreateStorableLoggingEntryAsync(EventItem eventDef,
      RemParameterValue[] parameterValues,
      int currentLcid, string logMachineName, string logUserName,
      string noteText = "", DateTimeOffset? timestamp = null)
    {
      // Applies the same zero fallback again, because the direct `LogAsync` path calls this method
      // without going through the check above.
      var lcid = currentLcid == 0 ? SystemLcid : currentLcid;

      var storableLoggingCategoryDefinition = eventDef.Parent.ToStorable(LanguageServer);
      // These texts use the system format, independent of the entry's `lcid`; they are null when
      // there is no language server.
      var storableLoggingEventDefinition = new StorableLoggingEventDefinition
      {
        CategoryDefinition = storableLoggingCategoryDefinition,
        Name = eventDef.Name,
        LocalizedText = LanguageServer?.GetLocalizedSystemFormat(eventDef.LocalizableText),
        LocalizedName = LanguageServer?.GetLocalizedSystemFormat(eventDef.LocalizableName)
      };

      return new StorableLoggingEntry
      {
        EventDefinition = storableLoggingEventDefinition,
        User = logUserName,
        Machine = logMachineName,
        ParameterValues = parameterValues,
        NoteText = noteText,
        Timestamp = timestamp ?? FastDateTimeOffset.Now,
        Lcid = lcid,
        LogTexts = LanguageServer == null ? null : new RemLocalizedLoggingTexts
        {
          Lcid = lcid,
          LocalizedText = await LanguageServer.GetLocalizedFormatAsync(lcid, eventDef.LocalizableText).ConfigureAwait(false),
          LocalizedName = await LanguageServer.GetLocalizedFormatAsync(lcid, eventDef.LocalizableName).ConfigureAwait(false),
          LocalizedParentName = await (LanguageServer?.GetLocalizedFormatAsync(lcid, eventDef.Parent.LocalizableName)).ConfigureAwait(false)
        }
      };
    }

    /// <summary>
    /// Resolves targets in order: the names attached to the event, then the configured default
    /// handler names, then every configured handler. The event is looked up again by category full
    /// name and event name.
    /// </summary>
    private IEnumerable<string> GetStorageHandlerNamesForLoggingEntry(StorableLoggingEntry entry)
    {
      string[] eventStorageHandlerNames = System.GetEvent(entry.EventDefinition.CategoryDefinition.FullName, entry.EventDefinition.Name).GetStorageHandlerNames();
      if (!eventStorageHandlerNames.IsNullOrEmpty())
        return eventStorageHandlerNames;

      // event and category don't have a handler attached, use default handlers
      if (System.Config.DefaultStorageHandlerNames.Count > 0)
        return System.Config.DefaultStorageHandlerNames;

      return System.StorageHandlerConfigurations.Select(sh => sh.GetName());
    }

    private T CallInHistoricalStorageHandler<T>(string storageHandlerName, Func<ILoggingStorageHandler, T> callInStorageHandler)
    {
      // Returns the default value of `T` when there are no handlers or none has the name. `Single`
      // throws if two handlers share the name.
      if (historicalStorageHandlers == null || historicalStorageHandlers.Count < 1)
        return default;

      var foundHandler =
        (from handler in historicalStorageHandlers
         where ((IStorageHandler)handler).Name == storageHandlerName
         select handler);

      return foundHandler.Any() ? callInStorageHandler(foundHandler.Single()) : default;
    }

    /// <summary>
    /// Same lookup as the generic overload, for calls without a result; a name with no match does
    /// nothing.
    /// </summary>
    private void CallInHistoricalStorageHandler(string storageHandlerName, Action<ILoggingStorageHandler> callInFileManager)
    {
      if (historicalStorageHandlers == null || historicalStorageHandlers.Count < 1)
        return;

      var foundHandler =
        (from handler in historicalStorageHandlers
         where ((IStorageHandler)handler).Name == storageHandlerName
         select handler);

      if (foundHandler.Any())
      {
        callInFileManager(foundHandler.Single());
      }
    }

    /// <summary>
    /// Direct logging for EventLogServer (SystemLogging)
    /// </summary>
    public async Task LogAsync(string logMachineName, string logUserName,
      EventItem eventItem, RemParameterValue[] parameterValues)
    {
      // Skips the category and event checks of the other `LogAsync`, so even disabled events are
      // stored. It uses the system LCID, an empty note and the current time.
      StorableLoggingEntry[] storableLoggingEntries =
      [
        await CreateStorableLoggingEntryAsync(eventItem, parameterValues,
          SystemLcid, logMachineName, logUserName)
          .ConfigureAwait(false)
      ];

      PostStorableEntriesToStorageHandlers(storableLoggingEntries);
    }
  }
}
