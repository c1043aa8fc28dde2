/*
 * Runs one trend archive and records samples from its trends into a storage handler.
 * InitializeAsync takes the variable connection manager and scheduler from the trend server,
 * creates the storage handler, connects the configured trigger, start/stop and reset bit
 * variables, connects each trend, and in cyclic mode starts a scheduler loop. Recording runs
 * through OnCycle, or through RecordSamples from outside, into RecordTrends. RecordTrends collects
 * one sample per trend, queues each into the storage cache without awaiting, then reports them to
 * the samples-recorded handler. DisconnectAsync ends the cyclic loop and releases the connections.
 * ChangeActivation and EnterSaveState serialize on a lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.VariableServer;

namespace RaldeRen.Runtime.TrendServer
{
    /// <summary>
    /// One instance exists per archive definition; its storage handler and connections stay unset
    /// until InitializeAsync has run.
    /// </summary>
    internal class ArchiveObject
    {
        public ArchiveObject(TrendArchive archiveDefinition)
        {
            Definition = archiveDefinition;
        }

        public TrendArchive Definition { get; }

        public TrendObjectCollection TrendObjects => trendObjects;

        public ITrendDataStorageHandler StorageHandler => storageHandler;
        
        /// <summary>
        /// Read without taking the lock that ChangeActivation holds while writing it.
        /// </summary>
        internal bool Active => active;
        
        internal uint Id { get; set; }

        internal string Name => Definition.Name;

        internal SampleMode SampleMode => Definition.SampleMode;

        private readonly TrendObjectCollection trendObjects = new TrendObjectCollection();
        private ITrendDataStorageHandler storageHandler;

        internal int ScanTime => Definition.ScanTime;
        
        private ISchedulerService schedulerService;

        /// <summary>
        /// Set by InitializeAsync in cyclic mode and cleared by DisconnectAsync; OnCycle
        /// reschedules itself only while it is true.
        /// </summary>
        private bool cycleRunning;
        
        /// <summary>
        /// Starts true, but InitializeAsync sets it false once a valid start/stop variable is
        /// connected, so such an archive begins inactive.
        /// </summary>
        private bool active = true;
        
        private IVariableConnectionManager variableConnectionManager;
        private IValueChangeCallbackHandler<bool> pageTriggerHandle;
        private IValueChangeCallbackHandler<bool> resetHandle;
        private IValueChangeCallbackHandler<bool> startStopHandle;
        private IValueChangeCallbackHandler<bool> triggerHandle;
        /// <summary>
        /// Null until SetSamplesRecordedHandler is called; RecordTrends then skips the
        /// notification.
        /// </summary>
        private Action<(string Archive, string Trend, RemSample Sample)[]> samplesRecordedHandler;

        /// <summary>
        /// Deactivating starts the storage handler's StopAsync without awaiting it, so the call
        /// returns before stopping finishes; it needs the storage handler from InitializeAsync.
        /// </summary>
        public void ChangeActivation(bool activate)
        {
            lock (this)
            {
                this.active = activate;
                if (!this.active)
                {
                    _ = this.storageHandler.StopAsync();
                }
            }
        }

        /// <summary>
        /// Clears cycleRunning first, so a scheduled OnCycle that still fires records once more but
        /// does not reschedule. Bit connections are released in parallel; unconnected handles give
        /// null tasks and are filtered out. Trends are then disconnected one after another.
        /// </summary>
        internal async Task DisconnectAsync()
        {
            cycleRunning = false;

            await Task
                .WhenAll(
                    new[]
                    {
                        resetHandle?.ReleaseConnectionAsync(),
                        startStopHandle?.ReleaseConnectionAsync(),
                        pageTriggerHandle?.ReleaseConnectionAsync(),
                        triggerHandle?.ReleaseConnectionAsync()
                    }
                    .Where(t => t != null))
                .ConfigureAwait(false);

            foreach (var trend in trendObjects)
            {
                await trend.DisconnectAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Takes the same lock as ChangeActivation, so activation changes and save-state entry do
        /// not interleave.
        /// </summary>
        internal void EnterSaveState()
        {
            lock (this)
            {
                foreach (var t in trendObjects)
                {
                    t.EnterSaveState();
                }
            }
        }
        
        /// <summary>
        /// Returns null for a null or unknown name and traces an error, so callers must check the
        /// result.
        /// </summary>
        internal TrendObject GetTrendByName(string name)
        {
            if (name == null || !trendObjects.Contains(name))
            {
                RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.TraceError(TrendSystemTraceGroups.Configuration, "Trend '" + name + "' in archive '" + Name + "' does not exist.");
                return null;
            }

            return trendObjects[name];
        }

        /// <summary>
        /// Order matters: the storage handler is created before any callback can use it, and trends
        /// are connected before the cyclic loop starts, so the first OnCycle finds connected
        /// trends.
        /// </summary>
        internal async Task InitializeAsync(TrendServer trendServer)
        {
            variableConnectionManager = trendServer.VariableConnectionManager;
            schedulerService = trendServer.SchedulerService;

            using (RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.GetTracker(TrendSystemTraceGroups.Initialization, "Initializing trend archive '" + Name + "'."))
            {
                // Stored in the field so the change callbacks and RecordTrends can reach it.
                var storageHandler = await trendServer.StorageHandlerManager.CreateStorageHandlerAsync<ITrendDataStorageHandler>(trendServer, Definition.StorageHandlerConfiguration).ConfigureAwait(false);
                this.storageHandler = storageHandler;
                _ = this.storageHandler;

                if (!string.IsNullOrEmpty(Definition.TriggerVariableFullName))
                {
                    // The trigger variable is connected only in Trigger mode; a trigger name set
                    // in another mode is ignored.
                    if (SampleMode == SampleMode.Trigger)
                    {
                        triggerHandle = await
                            ValueChangeCallbackHandler
                                .AddBitConnectionAsync(variableConnectionManager, Definition.TriggerVariableFullName, 0, OnTriggerChangedAsync)
                                .ConfigureAwait(false);
                        
                        // A null handle and an invalid one are both only traced; initialization
                        // continues and the handle stays stored.
                        if (!(triggerHandle?.IsValid ?? false))
                        {
                            RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.TraceError(TrendSystemTraceGroups.Initialization, "Invalid trigger variable '" + Definition.TriggerVariableFullName + "' (archive: " + Name + ")");
                        }
                    }
                }
                else
                {
                    // In Trigger mode without a trigger variable nothing schedules a recording,
                    // and only this error shows it.
                    if(SampleMode == SampleMode.Trigger)
                    {
                        RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.TraceError(TrendSystemTraceGroups.Initialization, "Trigger variable of archive " + Name + " undefined, SampleMode is TRIGGER!");
                    }
                }

                if (!string.IsNullOrEmpty(Definition.StartStopVariableFullName))
                {
                    startStopHandle = await
                        ValueChangeCallbackHandler
                            .AddBitConnectionAsync(variableConnectionManager, Definition.StartStopVariableFullName, 0, OnStartStopChangedAsync)
                            .ConfigureAwait(false);

                    if (!(startStopHandle?.IsValid ?? false))
                    {
                        RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.TraceError(TrendSystemTraceGroups.Initialization, "Invalid start/stop variable '" + Definition.StartStopVariableFullName + "' (archive: " + Name + ")");
                    }
                    else
                    {
                        // With a valid start/stop connection the archive waits inactive until
                        // ChangeActivation(true) is called.
                        active = false;
                    }
                }

                if (!string.IsNullOrEmpty(Definition.ResetVariableFullName))
                {
                    resetHandle = await
                        ValueChangeCallbackHandler
                            .AddBitConnectionAsync(variableConnectionManager, Definition.ResetVariableFullName, 0, OnResetChangedAsync)
                            .ConfigureAwait(false);
                    
                    if (!(resetHandle?.IsValid ?? false))
                    {
                        RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.TraceError(TrendSystemTraceGroups.Initialization, "Invalid reset variable '" + Definition.ResetVariableFullName + "' (archive: " + Name + ")");
                    }
                }

                foreach (var t in trendObjects)
                {
                    await t.ConnectAsync(variableConnectionManager).ConfigureAwait(false);
                }

                // The first cycle runs one ScanTime after initialization; with ScanTime 1000 that
                // is one second later.
                if (SampleMode == SampleMode.Cyclic)
                {
                    cycleRunning = true;

                    ScheduleNextRecording(System.TimeSpan.FromMilliseconds(ScanTime));
                }
            }
        }

        /// <summary>
        /// OnCycle calls this again at its end, which forms the cyclic loop; trigger changes use it
        /// to schedule a single recording.
        /// </summary>
        private void ScheduleNextRecording(TimeSpan timeSpanToExecution)
        {
            schedulerService.AddEvent(timeSpanToExecution, OnCycle);
        }

        private void OnCycle()
        {
            // Taken once before recording, so all samples of one cycle share the same timestamp.
            var timestamp = FastDateTime.UtcNow;

            if (!active)
            {
                foreach (var t in trendObjects)
                {
                    t.StartRecording();
                }
            }
            else
            {
                DebugTraceSourceExtensions.TraceVerbose(RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource, TrendSystemTraceGroups.Recording, "Recording archive '" + Name + "'..");
                this.RecordTrends(trendObjects, timestamp);
            }

            // The loop reschedules while the archive is not disconnected, also while it is
            // inactive, so a later reactivation resumes cyclic recording on the next cycle.
            if (cycleRunning == true)
            {
                ScheduleNextRecording(System.TimeSpan.FromMilliseconds(ScanTime));
            }
        }

        /// <summary>
        /// Only a change to true acts: it schedules one OnCycle after ScanTime instead of recording
        /// at once, then writes false back so the next rising edge triggers again. In Trigger mode
        /// cycleRunning stays false, so each trigger gives one recording.
        /// </summary>
        private async Task OnTriggerChangedAsync(VariableValueChange<bool> e)
        {
            if (e.Value)
            {
                ScheduleNextRecording(System.TimeSpan.FromMilliseconds(ScanTime));

                // reset trigger
                await triggerHandle.SetValueAsync(false, RemChangeSources.Process).ConfigureAwait(false);
            }
        }

        private async Task OnPageTriggerChangedAsync(VariableValueChange<bool> e)
        {
            if (e.Value)
            {
                if (storageHandler != null)
                {
                    await storageHandler.StartNewContextNameAsync(ServerSideConstants.UserInfo, null, null);
                }

                // reset trigger
                await pageTriggerHandle.SetValueAsync(false, RemChangeSources.Process).ConfigureAwait(false);
            }
        }

        private async Task OnStartStopChangedAsync(VariableValueChange<bool> e)
        {
            if (storageHandler == null)
                return;

            var start = e.Value;
        }

        /// <summary>
        /// Clears only the storage handler's cache; unlike ResetAsync it leaves the trend objects
        /// untouched. Writing false back re-arms the reset bit.
        /// </summary>
        private async Task OnResetChangedAsync(VariableValueChange<bool> e)
        {
            if (e.Value)
            {
                // reset trend buffers (including online trends)

                if (storageHandler != null)
                {
                    await storageHandler.ClearCacheAsync(ServerSideConstants.UserInfo).ConfigureAwait(false);
                }

                // reset trigger
                await resetHandle.SetValueAsync(false, RemChangeSources.Process).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Records the given trends at the given timestamp without checking the active flag.
        /// </summary>
        public void RecordSamples(IEnumerable<TrendObject> trends, DateTime timestamp)
        {
            this.RecordTrends(trends, timestamp);
        }
        private void RecordTrends(IEnumerable<TrendObject> trends, DateTime timestamp)
        {
            // A trend returning null from GetRecordSample has nothing to store at this timestamp
            // and is dropped here.
            var storableSamples = trends
                .Select(trend => trend.GetRecordSample(timestamp))
                .Where(t => t != null)
                .ToArray();

            // With no samples, neither the cache nor the samples-recorded handler is called.
            if (storableSamples.Length == 0)
            {
                return;
            }

            foreach (var s in storableSamples)
            {
                // Not awaited; HandleErrors sends failures to the trace source, so the method
                // returns before the cache writes finish.
                storageHandler.AddSampleToCacheAsync(s).HandleErrors(RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource);
            }

            // One tuple per stored sample; for two trends with samples the handler gets an array
            // of two entries carrying archive name, trend name and sample.
            this.samplesRecordedHandler?.Invoke(storableSamples.Select(s => (s.Trend.Archive.Name, s.Trend.Name, s.ToRemTrendSample())).ToArray());
        }

        /// <summary>
        /// Replaces any earlier handler; passing null turns the notification off.
        /// </summary>
        public void SetSamplesRecordedHandler(Action<(string Archive, string Trend, RemSample Sample)[]> handler)
        {
            this.samplesRecordedHandler = handler;
        }

        /// <summary>
        /// Resets each trend first and then clears the cache under the caller's user info; the
        /// cache step is skipped before a storage handler exists.
        /// </summary>
        internal async Task ResetAsync(ExecutingUserInfo userInfo)
        {
            foreach (var trend in trendObjects)
            {
                trend.Reset();
            }

            if (storageHandler != null)
            {
                await storageHandler.ClearCacheAsync(userInfo).ConfigureAwait(false);
            }
        }
    }
}
