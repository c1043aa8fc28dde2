/*
 * Runs a periodic callback on a dedicated background thread and sleeps between runs so that each
 * period lasts about half the configured update rate. EnterCycleFunc runs once before the loop and
 * LeaveCycleFunc once after a normal stop; CyclicFunc must be set before Start. StopAsync clears
 * the running flag, cancels the token if forced, and returns a task. The thread completes that
 * task with true after a clean exit and with false when cancellation ended it. The longest run is
 * published to the cycle-max variable, and repeated overruns are logged.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.VariableServer
{
    internal sealed class UpdateCycleThread
    {
        private readonly int currentUpdateRate;
        private readonly SystemVariable<int> cycleMax;
        private readonly int driverUpdateCycle;
        private readonly Thread thread;
        private readonly int updateCycleErrorSensitivity;
        /// <summary>
        /// Completes once with the loop's outcome; continuations run asynchronously, so awaiting
        /// callers do not resume on the cycle thread.
        /// </summary>
        private readonly TaskCompletionSource<bool> stopCompletionSource = new TaskCompletionSource<bool>(TaskContinuationOptions.RunContinuationsAsynchronously);
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private volatile bool running = true;
        private int maxDuration;
        private int updateCycleErrors;

        public UpdateCycleThread(int currentUpdateRate, SystemVariable<int> cycleTime, SystemVariable<int> cycleMax)
        {
            this.currentUpdateRate = currentUpdateRate;
            // The driver cycle is half the update rate, so 100 ms gives a 50 ms period, which is
            // also published to the cycle-time variable.
            this.driverUpdateCycle = currentUpdateRate / 2;
            this.cycleMax = cycleMax;

            // Number of consecutive full overruns before an error is logged; it is 3 when the
            // setting is absent, and a non-numeric setting makes Convert.ToInt32 throw here.
            this.updateCycleErrorSensitivity = Convert.ToInt32(ConfigurationManager.AppSettings["VariableServer.UpdateCycleErrorSensitivity"] ?? "3");

            cycleTime?.SetValue(driverUpdateCycle);
            RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.TraceInformation(VariableServerTraceGroups.InitDriver, $"Internal driver communication started. Update rate: {driverUpdateCycle} ms");
            this.thread = new Thread(this.OnCyclicThreadAction) { IsBackground = true, Priority = ThreadPriority.AboveNormal };
        }

        public Func<int, CancellationToken, Task> CyclicFunc { get; set; }
        public Func<CancellationToken, Task> EnterCycleFunc { get; set; }
        public Func<CancellationToken, Task> LeaveCycleFunc { get; set; }

        internal void Cancel()
        {
            cancellationTokenSource.Cancel();
        }

        internal void Start()
        {
            try
            {
                thread.Start();
            }
            catch (Exception ex)
            {
                RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.Write(ex);
            }
        }

        /// <summary>
        /// A second call returns false at once instead of the stop task. Without force, the current
        /// cycle finishes and the loop ends at its next check.
        /// </summary>
        internal Task<bool> StopAsync(bool force)
        {
            if (!running)
            {
                return Task.FromResult(false);
            }

            running = false;
            if (!cancellationTokenSource.IsCancellationRequested && force)
            {
                cancellationTokenSource.Cancel();
            }
            return stopCompletionSource.Task;
        }

        /// <summary>
        /// With an update rate of 100 ms (driver cycle 50 ms): a 30 ms run pauses 20 ms. A 70 ms
        /// run pauses 30 ms and counts as a tolerated overrun. A 120 ms run pauses 10 ms and
        /// increments the error counter; once the counter reaches the sensitivity, each further
        /// consecutive overrun logs an error until a shorter run resets it.
        /// </summary>
        private int CalculatePause(long duration)
        {
            //Rechnet die Pausenzeit zwischen zwei Updatezyklen aus, um eine Periodendauer von driverUpdateCycle zu erreichen.
            long pause = driverUpdateCycle - duration;
            if (pause < 0)
            {
                pause = currentUpdateRate - duration;
                if (pause < 0)
                {
                    pause = 10;
                    // Zyklusprobleme
                    updateCycleErrors++;
                    // Error loggen wenn updateCycleErrorSensitivity-mal hintereinander
                    if (updateCycleErrors >= this.updateCycleErrorSensitivity)
                    {
                        RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.TraceError(VariableServerTraceGroups.CyclicRead, $"The update time ({currentUpdateRate} ms) of the group update cycle has overrun. Current Period:{duration}ms");
                    }
                }
                else
                {
                    // soweit in Ordnung
                    updateCycleErrors = 0;
                    RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.TraceVerbose(VariableServerTraceGroups.CyclicRead, $"The update time  ({driverUpdateCycle} ms) of the driver update cycle has overrun. Current Period:{duration}ms");
                }
            }
            else
            {
                // soweit in Ordnung
                updateCycleErrors = 0;
                RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.TraceVerbose(VariableServerTraceGroups.CyclicRead, $"The update of the driver cycle took:{duration}ms");
            }

            this.UpdateMaxDuration(duration);
            return (int)pause;
        }

        private void OnCyclicThreadAction()
        {
            // Runs once on the cycle thread before the loop; a cancellation during it skips the
            // loop and completes the stop task with false.
            EnterCycleFunc?.Invoke(this.cancellationTokenSource.Token)?.GetAwaiter().GetResult();
            if (this.cancellationTokenSource.IsCancellationRequested)
            {
                running = false;
                stopCompletionSource.TrySetResult(false);
                return;
            }
            Stopwatch stopwatch = new Stopwatch();
            while (this.running)
            {
                try
                {
                    stopwatch.Restart();
                    // An OperationCanceledException from CyclicFunc ends the thread without
                    // running LeaveCycleFunc and completes the stop task with false.
                    CyclicFunc.Invoke(currentUpdateRate, this.cancellationTokenSource.Token).GetAwaiter().GetResult();
                    stopwatch.Stop();
                }
                catch (OperationCanceledException)
                {
                    running = false;
                    stopCompletionSource.TrySetResult(false);
                    return;
                }
                // Skips the pause once StopAsync has cleared running during the cycle, so the
                // sleep does not delay the stop.
                if (this.running)
                {
                    Thread.Sleep(CalculatePause(stopwatch.ElapsedMilliseconds));
                }
            }
            LeaveCycleFunc?.Invoke(this.cancellationTokenSource.Token)?.GetAwaiter().GetResult();
            stopCompletionSource.TrySetResult(true);
        }

        /// <summary>
        /// Only growth is published; the maximum is never lowered while the thread lives.
        /// </summary>
        private void UpdateMaxDuration(long duration)
        {
            if (duration > maxDuration)
            {
                maxDuration = (int)duration;
                cycleMax?.SetValue(maxDuration);
            }
        }
    }
}
