/*
 * Waits for the sending process's power-fail signals, runs a caller-supplied safe-state action and
 * then reports completion. The base class opens the shared named signal mutexes. Initialization
 * then takes the Ready mutex and builds two background threads, one per signal level. Start must
 * follow a completed Initialization, since the threads exist only after it. Each thread blocks
 * until the sender releases its signal, calls EnterSafeState with the matching status, and
 * releases Ready on the mutex thread so the waiting sender can continue.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;

namespace RaldeRen.ProcessManagement
{
    public class PowerFailConsumer : PowerFailEventHandler
    {
        private Thread quickThread;
        private Thread powerFailThread;
        private volatile bool running;

        public PowerFailConsumer(Guid serverGuid)
            : base(serverGuid, false)
        {
            TraceSource.WriteLine(DebugTraceLevel.Informational, PowerFailTraceGroups.ObjectGeneration, "Created power-fail consumer instance (Guid=" + this.serverGuidName + ")");
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync().ConfigureAwait(false);
            // Creating Ready here, with initial ownership requested, makes the sender's later wait
            // on Ready block until this consumer releases it.
            await CreateResultHandlerAsync().ConfigureAwait(false);

            this.quickThread = new Thread(() => this.PowerFailThreadHandler(this.SignalPowerfailQuick, PowerFailStatus.QuickPowerDown));
            this.powerFailThread = new Thread(() => this.PowerFailThreadHandler(this.SignalPowerfail, PowerFailStatus.PowerDown));
            // Background threads, so a wait that never gets a signal does not keep the process alive.
            this.quickThread.IsBackground = true;
            this.powerFailThread.IsBackground = true;

            TraceSource.WriteLine(DebugTraceLevel.Verbose, PowerFailTraceGroups.Initialization, "Power-fail consumer initialized (Guid=" + this.serverGuidName + ")");
        }

        public void Start()
        {
            this.quickThread.Priority = ThreadPriority.Highest;
            this.powerFailThread.Priority = ThreadPriority.AboveNormal;

            // Set before the threads start so that a signal arriving at once is acted on. Stop
            // clears it but does not wake a thread blocked in WaitOne; that thread only skips the
            // safe-state action and the Ready release once it is signaled.
            this.running = true;

            this.quickThread.Start();
            this.powerFailThread.Start();
        }

        public void Stop()
        {
            if (!this.running)
            {
                return;
            }
            this.running = false;
        }

        public Action<PowerFailStatus> EnterSafeState { get; set; }

        private void PowerFailThreadHandler(WaitHandle powerfail, PowerFailStatus status)
        {
            try
            {
                if (powerfail.WaitOne() && this.running)
                {
                    try
                    {
                        this.EnterSafeState?.Invoke(status);
                    }
                    catch (Exception e)
                    {
                        DebugTrace.WriteLine(DebugTraceLevel.Error, "PowerFail", "Exception occurred in EnterSafeState: " + e);
                    }
                    this.RunOnMutexThreadAsync(() => this.PowerfailReady.ReleaseMutex()).Wait();
                }
                this.OnDisposeManaged();
            }
            catch (Exception e)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Error, "PowerFail", "Exception occurred in power-fail thread: " + e);
            }
            DebugTrace.WriteLine(DebugTraceLevel.Informational, "PowerFail", "Exiting power-fail thread");
        }

        protected override void OnDisposeManaged()
        {
            this.Stop();
            base.OnDisposeManaged();
        }
    }
}
