/*
 * Keeps the server modules of a runtime and drives them through their lifecycle: instances are
 * built from runtime components, then created, initialized and activated, and finally deactivated,
 * exited and freed. Creation and initialization run every module concurrently after sorting by
 * StartOrder, while activation awaits each module in turn. After activation an optional timer
 * checks, for each module that offers an enabled watchdog, how long ago it last signalled.
 * Shutdown stops that timer first and then tears modules down in descending StartOrder. Failures
 * in single modules are traced and do not stop the other modules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    class RuntimeServerList : List<IServerModule>
    {
        /// <summary>
        /// Set by InitializeServersAsync, in UTC or local time depending on its utcTimestamp
        /// argument.
        /// </summary>
        internal DateTime StartTime { get; private set; }

        /// <summary>
        /// Read only when StartWatchdog runs at the end of ActivateServersAsync, so changing it
        /// afterwards has no effect until the next activation.
        /// </summary>
        internal bool EnableWatchdog { get; set; }

        internal async Task<string[]> GetRunningServerNamesAsync()
        {
            // Status requests to all modules start at once, and the names are filtered only after
            // every one of them has completed.
            return (await TaskEx.WhenAll(this.Select((IServerModule svr) => { return svr.GetStatusAsync(); }).ToArray()))
                .Where((StatusInfo svr) => { return svr.Status.Running(); })
                .Select((StatusInfo svr) => { return svr.ServerName; })
                .ToArray();
        }

        /// <summary>
        /// Time of the last sign of life from each watchdog module, seeded by StartWatchdog and
        /// refreshed by the WatchdogTrigger handler. The timer callback reads it to measure
        /// silence.
        /// </summary>
        private readonly Dictionary<IServerWatchdog, DateTime> serverLives = new Dictionary<IServerWatchdog, DateTime>();

        private System.Threading.Timer serverWatchDog;

        private void StartWatchdog()
        {
            // The null check keeps a second call from creating a second timer.
            if (!this.EnableWatchdog || this.serverWatchDog != null) return;
            TimeSpan interval = this.GetSmalestWatchdogInterval();
            if (interval > TimeSpan.Zero)
            {
                // Each watchdog gets the current time as its first sign of life, so no module
                // counts as silent from the moment the timer starts.
                foreach (IServerWatchdog watchdog in this.GetServerWithWatchdog())
                    this.serverLives[watchdog] = FastDateTime.Now;
                // A due time of 0 runs the first check at once, and later checks repeat at the
                // smallest watchdog timeout.
                this.serverWatchDog = new System.Threading.Timer(this.serverWatchDog_Tick, null, 0, (int)interval.TotalMilliseconds);
            }
        }

        private void StopWatchdog()
        {
            if (this.serverWatchDog != null)
            {
                // Callbacks are turned off before disposal so no further scheduled tick starts;
                // clearing the field lets StartWatchdog create a new timer later.
                this.serverWatchDog.Change(-1, -1);
                this.serverWatchDog.Dispose();
                this.serverWatchDog = null;
            }
        }

        internal async Task<RemServerRuntimeStatus> CheckServerStatusAsync()
        {
            // Starts from the enum's default (zero) value, and any module status that compares
            // greater replaces it. The result is the highest status in the enum's numeric order,
            // or the default when the list is empty.
            RemServerRuntimeStatus runtimeStatus = default(RemServerRuntimeStatus);
            foreach (StatusInfo status in await TaskEx.WhenAll(this.Select((IServerModule svr) => { return svr.GetStatusAsync(); }).ToArray()))
            {
                if (status.Status > runtimeStatus)
                    runtimeStatus = status.Status;
            }
            return runtimeStatus;
        }

        private IEnumerable<IServerWatchdog> GetServerWithWatchdog()
        {
            foreach (IServerModule svr in this)
            {
                // Only modules that implement IServerWatchdog and report WatchdogEnabled are
                // returned, and the check is repeated on every enumeration.
                IServerWatchdog watchdog = svr as IServerWatchdog;
                if (watchdog != null && watchdog.WatchdogEnabled)
                    yield return watchdog;
            }
        }

        private TimeSpan GetSmalestWatchdogInterval()
        {
            int smallestMilliseconds = int.MaxValue;
            foreach (IServerWatchdog watchdog in this.GetServerWithWatchdog())
            {
                // Timeouts of zero or less are ignored. For example, timeouts 0, 2000 and 500 give
                // 500 ms.
                if (watchdog.WatchdogTimeout > 0 && watchdog.WatchdogTimeout < smallestMilliseconds)
                    smallestMilliseconds = watchdog.WatchdogTimeout;
            }
            // If no watchdog has a positive timeout, int.MaxValue is left unchanged and
            // TimeSpan.Zero is returned, which makes StartWatchdog skip creating the timer.
            return (smallestMilliseconds == int.MaxValue) ? TimeSpan.Zero : new TimeSpan(0, 0, 0, 0, smallestMilliseconds);
        }

        private void serverWatchDog_Tick(object sender)
        {
            var now = FastDateTime.Now;
            foreach (IServerWatchdog watchdog in this.GetServerWithWatchdog())
            {
                TimeSpan diff = now - this.serverLives[watchdog];
                // A module expires only after it has been silent for more than ten times its own
                // timeout. For example, a 500 ms timeout expires after more than 5000 ms without a
                // trigger.
                if (watchdog.WatchdogTimeout > 0 && watchdog.WatchdogTimeout * 10 < diff.TotalMilliseconds)
                {
                    ProjectManager.TraceSource.WriteLine(DebugTraceLevel.Error, ProjectManagerTraceGroups.Transfer, "Watchdog expired on Server '{0}' with {1} ms", watchdog.Name, diff);
                    // serverLives is not reset here, so a module that stays silent is reported
                    // again on every later tick.
                    watchdog.WatchdogExpired(diff);
                }
            }
        }

        private void serverWatchdog_WatchdogTrigger(object sender, WatchdogTriggerEventArgs e)
        {
            IServerWatchdog watchdog = sender as IServerWatchdog;
            // Triggers from modules that StartWatchdog did not seed are ignored, which keeps the
            // timer callback's lookups limited to seeded entries.
            if (watchdog != null && this.serverLives.ContainsKey(watchdog))
            {
                ProjectManager.TraceSource.WriteLine(DebugTraceLevel.Debug, ProjectManagerTraceGroups.Transfer | ProjectManagerTraceGroups.Watchdog, "Watchdog reset on Server '{0}'", watchdog.Name);
                this.serverLives[watchdog] = FastDateTime.Now;
            }
        }

        internal void CreateServerInstances(IEnumerable<IRuntimeComponent> runtimeComponents, string[] activeServices, CancellationToken cancellation)
        {
            using (ProjectManager.TraceSource.GetTracker(ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.EnterProject, "ProjectManager.CreateServerInstances(..)"))
            {
                // Only components that are mandatory, or whose type name is listed in
                // activeServices, get an instance.
                foreach (IRuntimeComponent runtimeComponent in runtimeComponents.Where(runtimeComponent => runtimeComponent.Mandatory || activeServices.Contains(runtimeComponent.TypeName())))
                    using (ProjectManager.TraceSource.GetTracker(ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.EnterProject, "Create server instance: " + runtimeComponent.TypeName()))
                    {
                        // Cancellation is checked before each component and sits outside the try,
                        // so it leaves the method rather than being turned into an error server.
                        cancellation.ThrowIfCancellationRequested();
                        try
                        {
                            IServerModule svr = runtimeComponent.CreateModule();
                            svr.StartOrder = runtimeComponent.StartOrder;
                            var svrWatchdog = svr as IServerWatchdog;
                            // The handler is attached before the watchdog is seeded, but triggers
                            // only update serverLives once StartWatchdog has added the module.
                            if (svrWatchdog != null) svrWatchdog.WatchdogTrigger += serverWatchdog_WatchdogTrigger;
                            this.Add(svr);
                        }
                        catch (Exception ex)
                        {
                            ProjectManager.TraceSource.Write(ex);
                            // A module whose creation throws is replaced by a DummyErrorServer for
                            // the same component, so the list still holds one entry per selected
                            // component.
                            this.Add(new DummyErrorServer(runtimeComponent));
                        }

                    }
            }
        }

        internal async Task CreateAsync(IObjectService objectService, RuntimeFile.IRuntimeObjectFile runtimeObjectFile, ProjectFile projectFile, CancellationToken cancellation)
        {
            // Every CreateAsync call is started at once, so the sort only sets the order of the
            // task array and of the result log lines.
            this.Sort((a, b) => a.StartOrder.CompareTo(b.StartOrder));
            var taks = this.Select(server => server.CreateAsync(objectService, runtimeObjectFile, projectFile, cancellation)).ToArray();
            // ContinueWhenAll waits for every task, including faulted ones, so one failure does
            // not hide the others.
            await Task.Factory.ContinueWhenAll(taks, this.HandleInitServersResult)
                .ConfigureAwait(false);
        }

        private void HandleInitServersResult(Task<StatusInfo>[] tasks)
        {
            foreach (Task<StatusInfo> task in tasks)
            {
                // Faults are traced and logging moves on to the next task, but the first canceled
                // task ends logging for the rest of the array.
                if (task.IsFaulted)
                    ProjectManager.TraceSource.Write(task.Exception);
                else
                    if (task.IsCanceled)
                        return;
                    else
                        if (task.Result.Status.Error())
                            ProjectManager.TraceSource.WriteLine(DebugTraceLevel.Error, ProjectManagerTraceGroups.StartProject, "Error initializing server '{0}'. Status: {1}", task.Result.ServerName, task.Result.Status);
                        else
                            ProjectManager.TraceSource.WriteLine(DebugTraceLevel.Info, ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.StartProject,
                                                                 "Successfully initialized server '{0}'. Status: {1}", task.Result.ServerName, task.Result.Status);
            }
        }

        internal async Task<RemServerRuntimeStatus> InitializeServersAsync(bool utcTimestamp, CancellationToken cancellation)
        {
            using (ProjectManager.TraceSource.GetTracker(ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.StartProject, "ProjectManager.StartServers(..)"))
            {
                this.StartTime = utcTimestamp ? DateTime.UtcNow : DateTime.Now;
                // The order matches CreateAsync, and the same array order decides which status
                // HandleStartServersResult returns.
                this.Sort((a, b) => a.StartOrder.CompareTo(b.StartOrder));

                return await Task.Factory.ContinueWhenAll(this.Select(server =>
                {
                    return server.InitializeAsync(cancellation);
                }).ToArray(), this.HandleStartServersResult);
            }
        }

        private RemServerRuntimeStatus HandleStartServersResult(Task<StatusInfo>[] tasks)
        {
            // Inactive marks "no module started yet". Each later fault or healthy result
            // overwrites the value, so the last such task in the array decides the final status.
            RemServerRuntimeStatus status = RemServerRuntimeStatus.Inactive;
            foreach (Task<StatusInfo> task in tasks)
            {
                if (task.IsFaulted)
                {
                    ProjectManager.TraceSource.Write(task.Exception);
                    status = RemServerRuntimeStatus.ErrorUnhandledException;
                }
                else
                {
                    // A canceled task ends the scan at once, and the remaining tasks are not
                    // inspected.
                    if (task.IsCanceled)
                        return RemServerRuntimeStatus.Stopped;
                    if (task.Result.Status.Error())
                        ProjectManager.TraceSource.WriteLine(DebugTraceLevel.Error, ProjectManagerTraceGroups.StartProject, "Error starting server '{0}'. Status: {1}", task.Result.ServerName, task.Result.Status);
                    else
                    {
                        status = task.Result.Status;
                        ProjectManager.TraceSource.WriteLine(DebugTraceLevel.Info, ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.StartProject,
                                                             "Successfully started server '{0}'. Status: {1}", task.Result.ServerName, task.Result.Status);
                    }
                }
            }
            // Inactive is still set only when no task faulted and no task reported a non-error
            // status, for example when every module returned an error or the list was empty. That
            // case is raised to ErrorFatal.
            if (status == RemServerRuntimeStatus.Inactive)
            {
                ProjectManager.TraceSource.WriteLine(DebugTraceLevel.Fatal, ProjectManagerTraceGroups.SystemStartup, "Error starting server! No server enabled.");
                return RemServerRuntimeStatus.ErrorFatal;
            }
            return status;
        }

        internal async Task ActivateServersAsync(CancellationToken cancellation)
        {
            using (ProjectManager.TraceSource.GetTracker(ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.StartProject, "ProjectManager.HandlePostStartServers(..)"))
            {
                // Activation is awaited for each module in turn, in the list order left by the
                // last sort.
                foreach (IServerModule server in this)
                {
                    StatusInfo stat = new StatusInfo { ServerName = server.Name, Status = RemServerRuntimeStatus.RunningWithError };
                    try
                    {
                        stat = await server.ActivateAsync(cancellation).ConfigureAwait(false);
                        ProjectManager.TraceSource.WriteLine(DebugTraceLevel.Debug, ProjectManagerTraceGroups.SystemStartup | ProjectManagerTraceGroups.StartProject,
                            "Successfully executed PostStart server '{0}'. Status: {1}", stat.ServerName, stat.Status);
                    }
                    catch (Exception ex)
                    {
                        // An exception is traced and the loop goes on with the next module.
                        ProjectManager.TraceSource.Write(ex);
                    }
                }
                // The watchdog starts only after every module has had its activation attempt.
                this.StartWatchdog();
            }
        }

        internal async Task ExitServersAsync()
        {
            // The timer is stopped first so that no watchdog can expire while modules are shutting
            // down.
            this.StopWatchdog();
            // Sorted in descending StartOrder, which reverses the startup order.
            this.Sort((a, b) => b.StartOrder.CompareTo(a.StartOrder));

            // Every module is deactivated concurrently, and ExitAsync starts only after all
            // deactivations have finished. Faults are traced inside the continuations instead of
            // being rethrown.
            await Task.Factory.ContinueWhenAll(this.Select(svr => svr.DeactivateAsync()).ToArray(),
                                                tasks =>
                                                {
                                                    foreach (var task in tasks.Where(task => task.IsFaulted))
                                                        DebugTrace.Write(RuntimeTraceGroupNames.ProjectManager, task.Exception);
                                                })
                            .ConfigureAwait(false);

            await Task.Factory.ContinueWhenAll(this.Select(svr => svr.ExitAsync()).ToArray(),
                                                tasks =>
                                                {
                                                    foreach (var task in tasks)
                                                        if (task.IsFaulted)
                                                            DebugTrace.Write(RuntimeTraceGroupNames.ProjectManager, task.Exception);
                                                        else
                                                            ProjectManager.TraceSource.WriteLine(DebugTraceLevel.Info, ProjectManagerTraceGroups.Stop, "Server '{0}' stopped. Status: {1}", task.Result.ServerName, task.Result.Status);
                                                })
                            .ConfigureAwait(false);
        }

        internal async Task FreeServersAsync()
        {
            this.Sort((a, b) => b.StartOrder.CompareTo(a.StartOrder));

            // Each module is detached from the watchdog event and disposed if it implements
            // IDisposable, and its status is read afterwards only for the trace line.
            foreach (IServerModule svr in this.AsParallel())
            {
                IServerWatchdog watchdog = svr as IServerWatchdog;
                if (watchdog != null)
                    watchdog.WatchdogTrigger -= serverWatchdog_WatchdogTrigger;
                IDisposable disposable = svr as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
                StatusInfo stat = await svr.GetStatusAsync();
                ProjectManager.TraceSource.WriteLine(DebugTraceLevel.Debug, ProjectManagerTraceGroups.Stop, "Server '{0}' Unloaded. Status: {1}", stat.ServerName, stat.Status);
            }

            // The list is emptied only after every module has been handled, so it can be filled
            // again by CreateServerInstances.
            this.Clear();
        }
    }
}
