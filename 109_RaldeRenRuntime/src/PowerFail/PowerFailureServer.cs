using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProcessManagement;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.PowerFail
{
  /// <summary>
  /// Implements the power fail manager runtime server.
  /// </summary>
  public class PowerFailureServer : RuntimeServerAsync<PowerFailureSystem, PowerFailTraceGroups>,
                                    IPowerFailureServer
  {
    /// <summary>
    /// The powerfail handler object
    /// </summary>
    private PowerFailConsumer powerFailConsumer;

    /// <summary>
    /// The callbacks
    /// </summary>
    private readonly ConcurrentDictionary<IPowerFailureCallback, IPowerFailureCallback> powerFailureCallbacks =
      new ConcurrentDictionary<IPowerFailureCallback, IPowerFailureCallback>();

    /// <summary>
    /// Flag if quick power down has already been triggered by another process
    /// </summary>
    private volatile bool quickPowerDownTriggered;

    /// <summary>
    /// Flag if power down has already been triggered by another process
    /// </summary>
    private volatile bool powerDownTriggered;

    /// <summary>
    /// Initializes a new instance of the <see cref="PowerFailureServer"/> class.
    /// </summary>
    /// <param name="hostConfiguration">The host configuration.</param>
    public PowerFailureServer(IHostConfiguration hostConfiguration)
      : base (RemRaldeRenServers.PowerfailManager, "SybeRen Powerfail Manager", new Version(1, 0), false)
    {
      // if powerfail is enabled, create a power fail consumer
      if (hostConfiguration.PowerFailEnabled)
      {
        // Stays null when power fail is disabled. ConnectAsync then returns false and OnExitAsync
        // skips Stop.
        powerFailConsumer = new PowerFailConsumer(hostConfiguration.InstanceId);
      }
    }

    /// <summary>
    /// Connects to communication sockets asynchronous.
    /// </summary>
    /// <returns>
    /// A task.
    /// </returns>
    public async Task<bool> ConnectAsync()
    {
      // Null either because power fail is disabled or because an earlier connect failed and
      // discarded the consumer.
      if (powerFailConsumer == null)
      {
        return false;
      }
      // wait for connection to pub server
      try
      {
        // Awaiting the initialization task here turns a failed connection into an exception that
        // is traced below.
        await powerFailConsumer.Initialization.ConfigureAwait(false);
      }
      catch (Exception error)
      {
        // Dispose and drop the consumer so later calls treat it as absent: OnCreateAsync then
        // skips registration and OnExitAsync skips Stop.
        powerFailConsumer.Dispose();
        powerFailConsumer = null;
        TraceSource.TraceException(PowerFailTraceGroups.Initialization, $"Failed to connect to power fail manager: {error.ToString()}");
        return false;
      }
      // bootstrap power fail handler
      powerFailConsumer.EnterSafeState = OnEnterSafeState;
      powerFailConsumer.Start();
      return true;
    }

    /// <summary>
    /// Called when create.
    /// </summary>
    /// <returns>
    /// The result of the initialization.
    /// </returns>
    protected override async Task<RemServerRuntimeStatus> OnCreateAsync()
    {
      // Both checks are needed because the consumer is also null after a failed connect, even with
      // power fail enabled.
      if (!HostConfiguration.PowerFailEnabled ||
          powerFailConsumer == null)
      {
        TraceSource.TraceVerbose(PowerFailTraceGroups.Initialization, "Powerfail is disabled");
        return RemServerRuntimeStatus.Loaded;
      }

      // Only a server with a working consumer is published as IPowerFailureServer.
      ObjectService.RegisterObject<IPowerFailureServer>(this);
      return RemServerRuntimeStatus.Loaded;
    }

    /// <summary>
    /// Called when initializing server.
    /// </summary>
    /// <returns>The status of the initialization.</returns>
    protected override async Task<RemServerRuntimeStatus> OnInitAsync()
    {
      // Only the configuration flag is checked, so the local callback is registered even when
      // connecting failed.
      if (!HostConfiguration.PowerFailEnabled)
      {
        return RemServerRuntimeStatus.Started;
      }

      TraceSource.TraceInformation(PowerFailTraceGroups.Initialization, "Connecting to power fail manager.");
      // Register local callback
      var localPowerFailureCallback = RuntimeObjects as IPowerFailureCallback;
      await RegisterPowerFailureCallbackAsync(localPowerFailureCallback).ConfigureAwait(false);
      return RemServerRuntimeStatus.Started;
    }

    /// <summary>
    /// Called when enter safe state is invoke by the powerfail monitor
    /// </summary>
    /// <param name="status">
    /// Value indicating if of quick power down or powerdown should be performed. 
    /// </param>
    private void OnEnterSafeState(PowerFailStatus status)
    {
      switch (status)
      {
        case PowerFailStatus.QuickPowerDown:
          // The flag is set before the sequence snapshots the callback set. A module registering
          // at the same moment is then either in the snapshot or caught up by
          // RegisterPowerFailureCallbackAsync, and it may be told twice.
          quickPowerDownTriggered = true;
          // Blocks the calling thread until every callback has finished. Callback failures are
          // only traced by the continuation, so they do not make Wait throw.
          EnterSafeStateAsync().Wait();
          break;
        case PowerFailStatus.PowerDown:
          powerDownTriggered = true;
          StoreCachedDataAsync(StoreCachedDataCause.PowerFailure).Wait();
          break;
        // Power up clears the trigger flags so later registrations are not told to power down.
        // Modules are resumed through LeaveSafeStateAsync.
        case PowerFailStatus.PowerUp:
          quickPowerDownTriggered = false;
          powerDownTriggered = false;
          break;
        // Shutdown needs no action in this handler.
        case PowerFailStatus.Shutdown:
          break;
        default:
          // Any other status value throws back to whoever invoked the handler.
          throw new ArgumentOutOfRangeException(nameof(status), status, null);
      }
    }

    /// <summary>
    /// Called when exiting the server.
    /// </summary>
    /// <returns>The status of the clean up.</returns>
    protected override Task<RemServerRuntimeStatus> OnExitAsync()
    {
      powerFailConsumer?.Stop();
      return Task.FromResult(RemServerRuntimeStatus.OnExit);
    }

    /// <summary>
    /// Registers the power failure callback asynchronous.
    /// </summary>
    /// <param name="callback">The callback.</param>
    /// <returns>A task.</returns>
    public async Task RegisterPowerFailureCallbackAsync(IPowerFailureCallback callback)
    {
      if (callback == null)
      {
        return;
      }
      // The dictionary is used as a set keyed by the callback instance. A repeated registration is
      // not added again, but it still gets the catch-up call below.
      powerFailureCallbacks.TryAdd(callback, callback);

      // If for some reasons the master or a slave server trigger the power down already, then newly registered objects should be informed
      if (powerDownTriggered)
      {
        // Power down is checked first, so when both flags are set only the store-cached-data call
        // is replayed, not the quick power down.
        await callback.OnStoreCachedDataAsync(StoreCachedDataCause.PowerFailure).ConfigureAwait(false);
      }
      else if (quickPowerDownTriggered)
      {
        await callback.OnQuickPowerDownAsync().ConfigureAwait(false);
      }
    }

    /// <summary>
    /// Unregisters the power failure callback asynchronous.
    /// </summary>
    /// <param name="callback">The callback.</param>
    /// <returns>A task.</returns>
    public async Task UnregisterPowerFailureCallbackAsync(IPowerFailureCallback callback)
    {
      if (callback == null)
      {
        return;
      }
      IPowerFailureCallback removed;
      // Removing a callback that is not registered changes nothing.
      powerFailureCallbacks.TryRemove(callback, out removed);
    }

    /// <summary>
    /// Executes a sequence and store all runtime servers cached data.
    /// </summary>
    /// <returns>A task.</returns>
    private async Task StoreCachedDataAsync(StoreCachedDataCause cause)
    {
      TraceSource.TraceInformation(PowerFailTraceGroups.Initialization, $"Executing sequence store cached data, cause: {cause.ToString()}.");
      using (TraceSource.GetMethodDurationTracker(PowerFailTraceGroups.SafeState, nameof(StoreCachedDataAsync)))
      {
        // All callbacks start at once over a snapshot taken by ToArray, so callbacks registered
        // afterwards are not part of this run. ContinueWhenAll waits for every one, so a failing
        // module neither stops the others nor fails the sequence.
        await Task.Factory.ContinueWhenAll(
                            powerFailureCallbacks.Values.Select(
                                                                async svr =>
                                                                {
                                                                  await svr.OnStoreCachedDataAsync(cause).ConfigureAwait(false);
                                                                  // Returning the module name lets the continuation
                                                                  // trace which module completed.
                                                                  return svr.ModuleName;
                                                                }).ToArray(),
                                                                tasks =>
                                                                {
                                                                  foreach (var task in tasks)
                                                                  {
                                                                    if (task.IsFaulted)
                                                                    {
                                                                      // task.Exception is the AggregateException wrapping
                                                                      // whatever the callback threw.
                                                                      DebugTrace.Write(RuntimeTraceGroupNames.ProjectManager, task.Exception);
                                                                    }
                                                                    else if (task.IsCompleted)
                                                                    {
                                                                      TraceSource.WriteLine(DebugTraceLevel.Info, PowerFailTraceGroups.SafeState, "Server '{0}' store cached data async '{1}'", task.Result, cause);
                                                                    }
                                                                  }
                                                                }).ConfigureAwait(false);

      }
    }

    /// <summary>
    /// Execute quick power down sequence for runtime servers.
    /// </summary>
    /// <returns>A task.</returns>
    private async Task EnterSafeStateAsync()
    {
      using (TraceSource.GetMethodDurationTracker(PowerFailTraceGroups.SafeState, nameof(EnterSafeStateAsync)))
      {
        await Task.Factory.ContinueWhenAll(
                                            powerFailureCallbacks.Values.Select(
                                                                                async svr =>
                                                                                {
                                                                                  await svr.OnQuickPowerDownAsync().ConfigureAwait(false);
                                                                                  return svr.ModuleName;
                                                                                }).ToArray(),
                                            tasks =>
                                            {
                                              // Runs a full collection and waits for pending
                                              // finalizers after all modules have reported, before
                                              // the sequence completes and the blocked caller
                                              // resumes.
                                              GC.Collect();
                                              GC.WaitForPendingFinalizers();
                                              foreach (var task in tasks)
                                              {
                                                if (task.IsFaulted)
                                                {
                                                  DebugTrace.Write(RuntimeTraceGroupNames.ProjectManager, task.Exception);
                                                }
                                                else if (task.IsCompleted)
                                                {
                                                  TraceSource.WriteLine(DebugTraceLevel.Info, PowerFailTraceGroups.SafeState, "Server '{0}' entered safe state'", task.Result);
                                                }
                                              }
                                            }).ConfigureAwait(false);
      }
    }

    /// <summary>
    /// Called by the master server system, after all non powerfail critical commands has been executed.
    /// Any saved context that other runtime server might need to consume after a quick power down and power up
    /// should have been saved when EnterSafeState was called.
    /// </summary>
    /// <param name="cause">The cause.</param>
    /// <returns>A task.</returns>
    internal async Task LeaveSafeStateAsync(LeaveSafeStateCause cause)
    {
      using (TraceSource.GetMethodDurationTracker(PowerFailTraceGroups.SafeState, nameof(LeaveSafeStateAsync)))
      {
        // Same fan-out as the other sequences: concurrent calls over a snapshot, with failures
        // traced per module.
        await Task.Factory.ContinueWhenAll(
                                            powerFailureCallbacks.Values.Select(
                                                                                async svr =>
                                                                                {
                                                                                  await svr.OnLeaveSafeStateAsync().ConfigureAwait(false);
                                                                                  return svr.ModuleName;
                                                                                }).ToArray(),
                                            tasks =>
                                            {
                                              foreach (var task in tasks)
                                              {
                                                if (task.IsFaulted)
                                                {
                                                  DebugTrace.Write(RuntimeTraceGroupNames.ProjectManager, task.Exception);
                                                }
                                                else if (task.IsCompleted)
                                                {
                                                  TraceSource.WriteLine(DebugTraceLevel.Info, PowerFailTraceGroups.SafeState, "Server '{0}' continued running from save state '{1}'", task.Result, cause);
                                                }
                                              }
                                            }).ConfigureAwait(false);
      }
    }
  }
}
