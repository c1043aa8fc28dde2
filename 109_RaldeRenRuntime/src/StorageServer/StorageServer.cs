/*
 * Runtime server that creates, keeps and looks up storage handlers, keyed by server name and
 * configuration name. It registers itself with the object service. It starts handlers on
 * activation, stops them on deactivation and re-raises their StorageChanged events. Remote
 * operations go either to a handler's current context or to its historical handler, which may be a
 * client-specific one chosen by machine name. It also turns configured directories into absolute
 * paths, formats file names from parameters and checks a path's free disk space.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.Extensions;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.Shared;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.StorageServer
{
  /// <summary>
  /// StorageServer of SybeRen.
  /// </summary>
  public class StorageServer : RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>, IStorageHandlerManager, IStorageServer, IFilePathFactory, IDisposable
  {
    /// <summary>
    /// Keeps Dispose from cleaning up twice.
    /// </summary>
    private bool disposed;
    /// <summary>
    /// Shared registry for every lookup in this class. Only CreateStorageHandlerAsync adds to it,
    /// and OnDispose clears it.
    /// </summary>
    private readonly StorageHandlerCollection storageHandlers = new StorageHandlerCollection();
    /// <summary>
    /// Serializes CreateStorageHandlerAsync, so two concurrent calls for the same key cannot both
    /// create and add a handler. Lookups do not take this lock.
    /// </summary>
    private readonly RaldeRen.Async.AsyncLock asyncLock = new RaldeRen.Async.AsyncLock();

    public StorageServer()
      : base(RemRaldeRenServers.StorageManager, "RaldeRen File Archive Manager", new Version(1, 0), true)
    {
    }

    /// <summary>
    /// Registration under three interfaces lets other modules resolve this server through the
    /// object service.
    /// </summary>
    protected override Task<RemServerRuntimeStatus> OnCreateAsync()
    {
      ObjectService.RegisterObject<IStorageHandlerManager>(this);
      ObjectService.RegisterObject<IFilePathFactory>(this);
      ObjectService.RegisterObject<IStorageServer>(this);
      return Task.FromResult(RemServerRuntimeStatus.Loaded);
    }

    /// <summary>
    /// Stops handlers one after another in collection order. The first exception ends the loop, so
    /// later handlers are not stopped, and the error is traced and reported as RunningWithError.
    /// </summary>
    protected override async Task<RemServerRuntimeStatus> OnDeactivateAsync()
    {
      try
      {
        foreach (IStorageHandler storageHandler in storageHandlers)
          await storageHandler.StopAsync().ConfigureAwait(false);

        return RemServerRuntimeStatus.Stopped;
      }
      catch (Exception ex)
      {
        TraceSource.Write(ex);
        return RemServerRuntimeStatus.RunningWithError;
      }
    }

    protected override Task<RemServerRuntimeStatus> OnExitAsync()
    {
      ObjectService.UnregisterObject<IStorageHandlerManager>();
      ObjectService.UnregisterObject<IStorageServer>();
      return Task.FromResult(RemServerRuntimeStatus.OnExit);
    }

    protected override Task<RemServerRuntimeStatus> OnInitAsync()
    {
      return Task.FromResult(RemServerRuntimeStatus.Loaded);
    }

    /// <summary>
    /// Starts handlers in collection order and checks cancellation before each one. Any failure,
    /// including cancellation, yields ErrorOnStarting, and handlers that already started stay
    /// started.
    /// </summary>
    protected override async Task<RemServerRuntimeStatus> OnActivateAsync(CancellationToken cancellation)
    {
      try
      {
        foreach (IStorageHandler storageHandler in storageHandlers)
        {
          cancellation.ThrowIfCancellationRequested();
          await storageHandler.StartAsync().ConfigureAwait(false);
        }
      }
      catch
      {
        return RemServerRuntimeStatus.ErrorOnStarting;
      }

      // Success reports Running, as the other server modules do once activated.
      return RemServerRuntimeStatus.Running;
    }

    /// <summary>
    /// Get-or-create. An existing key returns the cached handler. If no runtime component matches
    /// the server name, the result is default. When InitializeAsync fails, the handler is still
    /// subscribed and added, and the server is only marked as running with errors. Exceptions
    /// during creation are traced and give default.
    /// </summary>
    public async Task<T> CreateStorageHandlerAsync<T>(IServerModule server, IStorageHandlerConfiguration storageHandlerConfiguration)
      where T : IStorageHandler
    {
      Guard.ThrowIfArgumentNull("archiveConfiguration", storageHandlerConfiguration);
      using (await asyncLock.LockAsync().ConfigureAwait(false))
      {
        // This cast lies outside the try block. If the cached handler is not a T, the cast throws
        // and the exception reaches the caller.
        IStorageHandler fileManager = storageHandlers.GetElement(server.Name, storageHandlerConfiguration.GetName());
        if (fileManager != null)
          return (T)fileManager;

        // The component is matched where its type name equals the server's name.
        IRuntimeComponent component = HostConfiguration.RuntimeComponents.FirstOrDefault(rc => rc.TypeName() == server.Name);
        if (component == null)
          return default;

        try
        {
          fileManager = component.CreateFileManager();
          if (fileManager != null)
          {
            if (!await fileManager.InitializeAsync(ObjectService, storageHandlerConfiguration).ConfigureAwait(false))
              SetRunningWithErrors();

            // Subscribing lets handler changes surface through this server's StorageChanged.
            // OnDispose removes the subscription.
            if (fileManager is IStorageHandlerEvents fmEvents)
              fmEvents.StorageChanged += this.StorageHandler_StorageChanged;

            storageHandlers.Add(fileManager);
          }

          return (T)fileManager;
        }
        catch (Exception ex)
        {
          TraceSource.Write(ex);
          return default;
        }
      }
    }

    /// <summary>
    /// Passes along the original handler as sender.
    /// </summary>
    private void StorageHandler_StorageChanged(object sender, RemStorageChangedEventArgs e)
    {
      StorageChanged?.Invoke(sender, e);
    }

    /// <summary>
    /// A synchronous lookup wrapped in a completed task. A missing key gives default, and a handler
    /// of another type makes the cast throw.
    /// </summary>
    public Task<T> GetStorageHandler<T>(string serverName, string name)
      where T : IStorageHandler
    {
      return Task.FromResult<T>((T)storageHandlers.GetElement(serverName, name));
    }

    public string[] GetStorageHandlerNames(string serverName)
    {
      return storageHandlers.Where(fm => fm.ServerName == serverName).Select(fm => fm.Name).ToArray();
    }

    /// <summary>
    /// Example: "&lt;Data&gt;\Alarms" is rewritten to "%Data%\Alarms" before the host configuration
    /// resolves it. An empty or whitespace directory gives null and an error trace.
    /// </summary>
    public string GetAbsoluteDirectoryPath(string storageHandlerName, string directory)
    {
      if (string.IsNullOrWhiteSpace(directory))
      {
        TraceSource.TraceError(StorageManagerTraceGroups.Initialize, $"Empty directory path in '{storageHandlerName}'!");
        return null;
      }

      if (directory.Contains('<'))
      {
        TraceSource.TraceInformation(StorageManagerTraceGroups.Initialize, $"Old parameter delimiters found in '{directory}' of '{storageHandlerName}'. Replacing invalid delimiters with '%'");
        directory = directory.Replace('<', '%').Replace('>', '%');
      }

      return HostConfiguration.GetAbsoluteDirectoryPath(System, directory, storageHandlerName);
    }

    /// <summary>
    /// With null or no parameters, the name comes back unchanged. Otherwise each fragment of the
    /// name is filled from the formatted parameter values using the invariant culture.
    /// </summary>
    public async Task<string> FormatFileNameAsync(string fileName, IEnumerable<IParameter> parameters)
    {
      if (parameters?.ToArray() is not IParameter[] fileNameParameters || fileNameParameters.Length == 0)
        return fileName;

      IEnumerable<IFormattableParameterValue> values = await fileNameParameters.GetParameterValues().ToFormattableParameterValuesAsync(LocalizationValuesService).ConfigureAwait(false);
      return fileName.GetStringFragments().GetText(values, CultureInfo.InvariantCulture);
    }

    public RemChangeDirectorySuccess CheckPath(string path, long? minimumFreeSpace)
    {
      return CheckPath(path, minimumFreeSpace, HostConfiguration);
    }

    /// <summary>
    /// Static, so it can run without a server instance when given a host configuration. The
    /// free-space limit defaults to 1024 when minimumFreeSpace is null. The test is strictly
    /// less-than: 512 with a null limit gives InsufficientDiskSpace, while 1024 with a null limit
    /// passes. An unknown drive gives InvalidDirectory.
    /// </summary>
    public static RemChangeDirectorySuccess CheckPath(string path, long? minimumFreeSpace, IHostConfiguration hostConfig)
    {
      if (hostConfig == null)
      {
        TraceSource.TraceError(StorageManagerTraceGroups.ChangeUrl, $"CheckPath '{path}' failed: no host configuration.");
        return RemChangeDirectorySuccess.Failed;
      }

      try
      {
        if (hostConfig.TryGetTotalFreeSpace(path, out var result))
        {
          if (result.freeSpace < (minimumFreeSpace ?? 1024))
          {
            TraceSource.TraceError(StorageManagerTraceGroups.ChangeUrl, $"Drive '{result.rootName}' has insufficent disk space! Current available:{result.freeSpace}, minimal limit:{minimumFreeSpace ?? 1024}");
            return RemChangeDirectorySuccess.InsufficientDiskSpace;
          }
        }
        else
        {
          TraceSource.TraceError(StorageManagerTraceGroups.ChangeUrl, $"Drive starting with '{result.rootName}' not found in existing '{result.allDrives.ArrayToString(", ", s => s)}'");
          return RemChangeDirectorySuccess.InvalidDirectory;
        }
      }
      catch (UnauthorizedAccessException)
      {
        TraceSource.TraceError(StorageManagerTraceGroups.ChangeUrl, "The caller does not have the required permission. path:" + path);
        return RemChangeDirectorySuccess.InvalidDirectory;
      }
      catch (ArgumentNullException)
      {
        TraceSource.TraceError(StorageManagerTraceGroups.ChangeUrl, "Path is null.");
        return RemChangeDirectorySuccess.InvalidDirectory;
      }
      catch (ArgumentException)
      {
        TraceSource.TraceError(StorageManagerTraceGroups.ChangeUrl, "The Path is a zero-length string, contains only white space, or contains one or more invalid characters as defined by InvalidPathChars. path:" + path + ".");
        return RemChangeDirectorySuccess.InvalidDirectory;
      }
      catch (PathTooLongException)
      {
        TraceSource.TraceError(StorageManagerTraceGroups.ChangeUrl, "The specified path, file name, or both exceed the system-defined maximum length. path:" + path + ".");
        return RemChangeDirectorySuccess.InvalidDirectory;
      }
      catch (DriveNotFoundException)
      {
        TraceSource.TraceError(StorageManagerTraceGroups.ChangeUrl, "The drive is not mapped or does not exist. path:" + path + ".");
        return RemChangeDirectorySuccess.InvalidDirectory;
      }
      catch (IOException)
      {
        TraceSource.TraceError(StorageManagerTraceGroups.ChangeUrl, "An I/O error occurred (for example, a disk error or a drive was not ready). path:" + path + ".");
        return RemChangeDirectorySuccess.InvalidDirectory;
      }
      catch (Exception ex)
      {
        TraceSource.TraceError(StorageManagerTraceGroups.ChangeUrl, "An unknown error (" + ex.Message + ") occurred determining free disc space. path:" + path + ".");
        TraceSource.TraceVerbose(StorageManagerTraceGroups.ExceptionCallStack, ex.ToString());
        return RemChangeDirectorySuccess.Failed;
      }

      return RemChangeDirectorySuccess.Succeeded;
    }

    /// <summary>
    /// SuppressFinalize is called on every Dispose, even when cleanup has already run.
    /// </summary>
    public void Dispose()
    {
      if (!this.disposed)
      {
        this.OnDispose(true);
        this.disposed = true;
      }

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Unsubscribes each handler before disposing it. It then clears the registry, so later lookups
    /// find nothing.
    /// </summary>
    protected virtual void OnDispose(bool disposing)
    {
      if (disposing)
      {
        foreach (IStorageHandler storageHandlerManager in storageHandlers)
        {
          if (storageHandlerManager is IStorageHandlerEvents events)
            events.StorageChanged -= this.StorageHandler_StorageChanged;

          (storageHandlerManager as IDisposable)?.Dispose();
        }

        storageHandlers.Clear();
      }
    }

    #region IStorageHandler
    /// <summary>
    /// Raised whenever any registered handler that implements IStorageHandlerEvents raises its own
    /// StorageChanged.
    /// </summary>
    public event EventHandler<RemStorageChangedEventArgs> StorageChanged;

    /// <summary>
    /// Needs a registered handler of type THandler, or it returns null. If that handler has a
    /// current context and a client identification is given, the client-specific handler is
    /// preferred. When none exists for that client, the shared handler is used.
    /// </summary>
    public async Task<THandler> GetHistoricalStorageHandler<THandler>(string serverName, string storageHandlerName, string clientIdentification)
      where THandler : class, IHistoricalStorageHandler
    {
      if (storageHandlers.TryGetValue(serverName, storageHandlerName, out IStorageHandler storageHandler) && storageHandler is THandler storageLocationHandler)
      {
        if (storageLocationHandler is ICurrentContextStorageHandler pathFileStorageHandler && !string.IsNullOrEmpty(clientIdentification))
          storageLocationHandler = await pathFileStorageHandler.GetClientSpecificStorageHandler<THandler>(clientIdentification).ConfigureAwait(false) ?? storageLocationHandler;

        return storageLocationHandler;
      }

      return default;
    }

    public Task<string> GetCurrentContextNameAsync(string serverName, string fileManagerName)
    {
      return this.CallInCurrentStorageHandler(serverName, fileManagerName, (hfm) => hfm.GetCurrentContextNameAsync());
    }

    /// <summary>
    /// Asks the current-context handler first. If that gives null, either because there is no such
    /// handler or because its URL is null, the historical handler for the machine is asked.
    /// </summary>
    public async Task<Uri> GetCurrentUrlAsync(string machineName, string serverName, string storageHandlerManagerName)
    {
      Uri result = await CallInCurrentStorageHandler(serverName, storageHandlerManagerName, (hfm) => hfm.GetUrlAsync()).ConfigureAwait(false);
      if (result == null)
        result = await StorageLocationHandlerInvoke<IHistoricalStorageHandler, Uri>(serverName, storageHandlerManagerName, machineName, (hfm) => hfm.GetUrlAsync()).ConfigureAwait(false);

      return result;
    }

    public Task<RemStartNewStorageSuccess> StartNewContextAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerManagerName, string storageName, string historicalStorageContextName)
    {
      return CallInCurrentStorageHandler(serverName, storageHandlerManagerName, (hfm) => hfm.StartNewContextNameAsync(userInfo, storageName, historicalStorageContextName));
    }

    public Task<Uri> GetHistoricalUrlAsync(string machineName, string serverName, string storageHandlerManagerName)
    {
      return StorageLocationHandlerInvoke<IHistoricalStorageHandler, Uri>(serverName, storageHandlerManagerName, machineName, (hfm) => hfm.GetUrlAsync());
    }

    public Task<string[]> GetStorageNamesAsync(string machineName, string serverName, string storageHandlerManagerName)
    {
      return StorageLocationHandlerInvoke<IHistoricalStorageHandler, string[]>(serverName, storageHandlerManagerName, machineName, (hfm) => hfm.GetContextNamesAsync());
    }

    public Task<RemStorageInfo> GetStorageInfoAsync(string machineName, string serverName, string storageHandlerManagerName, string storageName)
    {
      return StorageLocationHandlerInvoke<IHistoricalStorageHandler, RemStorageInfo>(serverName, storageHandlerManagerName, machineName, (hfm) => hfm.GetContextTimeSpanAsync(storageName));
    }

    public Task<bool> StorageContextExistsAsync(string machineName, string serverName, string storageHandlerManagerName, string storageName)
    {
      return StorageLocationHandlerInvoke<IHistoricalStorageHandler, bool>(serverName, storageHandlerManagerName, machineName, (hfm) => hfm.IsContextExistingAsync(storageName));
    }

    /// <summary>
    /// No client identification is passed, so this always changes the shared handler's URL and
    /// never a client-specific one.
    /// </summary>
    public Task<RemChangeDirectorySuccess> ChangeCurrentUrlAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerManagerName, Uri newUrl)
    {
      return StorageLocationHandlerInvoke<IHistoricalStorageHandler, RemChangeDirectorySuccess>(serverName, storageHandlerManagerName, null, (IHistoricalStorageHandler sfm) => sfm.SetUrlAsync(userInfo, newUrl));
    }

    /// <summary>
    /// Per-machine historical location. A null URL, or one equal to the current URL, removes the
    /// machine's client-specific handler and succeeds. Any other URL goes to the existing
    /// client-specific handler or to a newly created one. Without a current-context handler, the
    /// result is the enum's default value.
    /// </summary>
    public Task<RemChangeDirectorySuccess> ChangeHistoricalUrlAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerManagerName, Uri newUrl)
    {
      return CallInCurrentStorageHandler(serverName, storageHandlerManagerName, async (hsh) =>
      {
        if (newUrl == null || await hsh.GetUrlAsync().ConfigureAwait(false) == newUrl)
        {
          await hsh.RemoveClientSpecificStorageHandler(userInfo.MachineName).ConfigureAwait(false);
          return RemChangeDirectorySuccess.Succeeded;
        }

        IHistoricalStorageHandler dynStore = await hsh.GetClientSpecificStorageHandler<IHistoricalStorageHandler>(userInfo.MachineName).ConfigureAwait(false);
        if (dynStore == null)
          dynStore = await hsh.CreateClientSpecificStorageHandler(userInfo.MachineName).ConfigureAwait(false);

        return await dynStore.SetUrlAsync(userInfo, newUrl).ConfigureAwait(false);
      });
    }

    /// <summary>
    /// The target Uri is built inside the lambda, so it is only created once a handler is found. A
    /// directory string that is neither an absolute URI nor an absolute path then makes the Uri
    /// constructor throw.
    /// </summary>
    public Task<RemBackupStorageSuccess> BackupAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerName, string storageName, string newStorageName, string targetDirectory, bool overwriteTarget, bool removeSource)
    {
      return StorageLocationHandlerInvoke<IHistoricalStorageHandler, RemBackupStorageSuccess>(serverName, storageHandlerName, userInfo.MachineName, (hfm) => hfm.BackupAsync(userInfo, new RemBackupConfiguration
      {
        OverwriteTarget = overwriteTarget,
        RemoveSource = removeSource,
        SourceContextName = storageName,
        Target = new RemStorageContext { Name = newStorageName, Url = new Uri(targetDirectory) },
      }));
    }

    /// <summary>
    /// As with backup, the source Uri is constructed only when a handler was found, and an invalid
    /// sourceUrl throws at that point.
    /// </summary>
    public Task<RemRestoreStorageSuccess> RestoreAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerName, string contextName, string newContextName, string sourceUrl, bool removeSource)
    {
      return StorageLocationHandlerInvoke<IHistoricalStorageHandler, RemRestoreStorageSuccess>(serverName, storageHandlerName, userInfo.MachineName, (hfm) => hfm.RestoreAsync(userInfo, new RemRestoreConfiguration
      {
        RemoveSource = removeSource,
        Source = new RemStorageContext { Name = contextName, Url = new Uri(sourceUrl) },
        TargetContextName = newContextName
      }));
    }

    public Task<RemDeleteStorageSuccess> DeleteAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerManagerName, string fileName)
    {
      return StorageLocationHandlerInvoke<IHistoricalStorageHandler, RemDeleteStorageSuccess>(serverName, storageHandlerManagerName, userInfo.MachineName, (hfm) => hfm.DeleteContextAsync(userInfo, fileName));
    }

    public Task<RemRenameStorageSuccess> RenameAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerManagerName, string storageName, string newstorageName)
    {
      return StorageLocationHandlerInvoke<IHistoricalStorageHandler, RemRenameStorageSuccess>(serverName, storageHandlerManagerName, userInfo.MachineName, (hfm) => hfm.RenameAsync(userInfo, storageName, newstorageName));
    }
    #endregion

    /// <summary>
    /// Only handlers that implement ICurrentContextStorageHandler qualify. For any other handler,
    /// or no handler, the result is a completed task holding default(T), meaning null, false or the
    /// enum's zero value.
    /// </summary>
    private Task<T> CallInCurrentStorageHandler<T>(string serverName, string storageHandlerName, Func<ICurrentContextStorageHandler, Task<T>> invokeFunc)
    {
      if (storageHandlers.TryGetValue(serverName, storageHandlerName, out IStorageHandler storageHandler) && storageHandler is ICurrentContextStorageHandler fileStorageHandler)
        return invokeFunc.Invoke(fileStorageHandler);

      return Task.FromResult(default(T));
    }

    /// <summary>
    /// Synchronous counterpart that accepts any registered handler and returns default when the key
    /// is unknown.
    /// </summary>
    private T CallInStorageHandler<T>(string serverName, string storageHandlerName, Func<IStorageHandler, T> invokeFunc)
    {
      if (storageHandlers.TryGetValue(serverName, storageHandlerName, out IStorageHandler storageHandler))
        return invokeFunc.Invoke(storageHandler);

      return default;
    }

    /// <summary>
    /// Goes through GetHistoricalStorageHandler, so a non-empty client identification routes the
    /// call to that client's handler when one exists. Without a matching handler, the result is
    /// default.
    /// </summary>
    private async Task<T> StorageLocationHandlerInvoke<THandler, T>(string serverName, string storageHandlerName, string clientIdentification, Func<THandler, Task<T>> invokeFunc)
      where THandler : class, IHistoricalStorageHandler
    {
      if ((await GetHistoricalStorageHandler<THandler>(serverName, storageHandlerName, clientIdentification).ConfigureAwait(false)) is THandler handler)
        return await invokeFunc.Invoke(handler).ConfigureAwait(false);

      return default;
    }
  }
}
