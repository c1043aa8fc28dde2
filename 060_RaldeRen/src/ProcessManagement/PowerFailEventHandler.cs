/*
 * Carries power-fail signalling between a sender and a consumer process through three named global
 * mutexes derived from one server GUID: a quick signal, a normal signal and a Ready reply. A
 * Windows mutex belongs to the thread that acquired it, and only that thread may release it. For
 * that reason the handler itself creates, releases and waits on these mutexes only as tasks on one
 * dedicated scheduler thread. The constructor starts initialization and exposes it as
 * Initialization, and subclasses extend it and must let it finish before they use the mutexes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;

namespace RaldeRen.ProcessManagement
{
    /// <summary>
    /// Runs queued tasks one at a time, in queue order, on a single background thread it owns.
    /// </summary>
    public sealed class DedicatedThreadTaskScheduler : TaskScheduler, IDisposable
    {
        private System.Collections.Concurrent.BlockingCollection<Task> _tasks;
        private readonly Thread _thread;

        public DedicatedThreadTaskScheduler()
        {
            this._tasks = new System.Collections.Concurrent.BlockingCollection<Task>();
            this._thread = new Thread(() =>
            {
                // Blocks while the queue is empty, and ends once CompleteAdding has been called
                // and the remaining tasks have run.
                foreach (var task in this._tasks.GetConsumingEnumerable())
                {
                    this.TryExecuteTask(task);
                }
            });
            this._thread.IsBackground = true;
            this._thread.Start();
        }

        protected override void QueueTask(Task task)
        {
            this._tasks.Add(task);
        }

        protected override System.Collections.Generic.IEnumerable<Task> GetScheduledTasks()
        {
            return this._tasks.ToArray();
        }

        /// <summary>
        /// Refusing inline execution keeps every task on the dedicated thread, even when a caller
        /// waits on the task synchronously.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return false;
        }

        public override int MaximumConcurrencyLevel => 1;

        public void Dispose()
        {
            if (this._tasks == null)
            {
                return;
            }
            // Must not be called from a task on this scheduler, since Join would then wait for its
            // own thread. The null check makes a second Dispose a no-op.
            this._tasks.CompleteAdding();
            this._thread.Join();

            this._tasks.Dispose();
            this._tasks = null;
        }
    }

    /// <summary>
    /// Base class for power-fail event sender and consumer.
    /// This class is NOT thread-safe.
    /// </summary>
    public abstract class PowerFailEventHandler : DisposableBase
    {
        internal static readonly PowerFailTraceSource TraceSource = new PowerFailTraceSource();

        /// <summary>
        /// Signally mutex for power-fail events without enough power to stop regularly.
        /// </summary>
        private Mutex signalPowerfailQuick;
        protected Mutex SignalPowerfailQuick => this.signalPowerfailQuick;

        /// <summary>
        /// Signally mutex for non-immediate-critical power-fail events with enough time to stop in a controlled way.
        /// </summary>
        private Mutex signalPowerfail;
        protected Mutex SignalPowerfail => this.signalPowerfail;

        /// <summary>
        /// Named mutex used to signal that the safe state has been reached and all resources are released.
        /// </summary>
        private Mutex powerfailReady;
        protected Mutex PowerfailReady => this.powerfailReady;

        private readonly bool isSignalSender;
        protected readonly string serverGuidName;

        /// <summary>
        /// An await-able task representing completion of initialization (e.g. creation of mutexes), or null if not initialized yet.
        /// </summary>
        public Task Initialization { get; private set; }

        private readonly DedicatedThreadTaskScheduler mutexScheduler = new DedicatedThreadTaskScheduler();

        protected PowerFailEventHandler(Guid serverGuid, bool isSender)
        {
            this.serverGuidName = serverGuid.ToString();
            this.isSignalSender = isSender;
            // Calls the virtual InitializeAsync before any subclass constructor body has run, so
            // overrides can rely only on base-class fields.
            this.Initialization = this.InitializeAsync();
        }

        protected virtual async Task InitializeAsync()
        {
            if (!await this.RunOnMutexThreadAsync(() =>
            {
                // Only the sender requests initial ownership, so the consumer's WaitOne on these
                // mutexes blocks until the sender releases them from this same thread.
                this.signalPowerfailQuick = new Mutex(this.isSignalSender, @"Global\" + this.serverGuidName + "Quick", out bool createdNewQuick);
                this.signalPowerfail = new Mutex(this.isSignalSender, @"Global\" + this.serverGuidName, out bool createdNew);
                TraceSource.WriteLine(DebugTraceLevel.Verbose, PowerFailTraceGroups.Mutex, $"Created " + (this.isSignalSender ? "sender" : "consumer") +
                    $" mutexes. createdNew: signalPowerfailQuick={createdNewQuick}, signalPowerfail={createdNew} (Guid={this.serverGuidName})");
                // Succeeds only if the sender is the first to create both mutexes and the consumer
                // finds both already existing. The sender must therefore be created first, and a
                // second sender or a consumer without a sender throws.
                return (this.isSignalSender == createdNew) && (this.isSignalSender == createdNewQuick);
            }).ConfigureAwait(false))
            {
                throw new ApplicationException("PowerFail Event Handler: Failed to create mutex " + (this.isSignalSender ? "sender" : "consumer") + "! (Guid=" + this.serverGuidName + ")");
            }
        }

        protected async Task CreateResultHandlerAsync()
        {
            if (!this.isSignalSender)
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, PowerFailTraceGroups.Mutex, "Creating initially owned safe-state ready mutex.. (Guid=" + this.serverGuidName + ")");
            }
            // The consumer asks for initial ownership and the sender does not, so the consumer
            // holds the Ready mutex that the sender later waits on.
            this.powerfailReady = await this.RunOnMutexThreadAsync(() => new Mutex(!this.isSignalSender, @"Global\" + this.serverGuidName + "Ready")).ConfigureAwait(false);
        }

        protected Task RunOnMutexThreadAsync(Action action)
        {
            return Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, this.mutexScheduler);
        }

        protected Task<T> RunOnMutexThreadAsync<T>(Func<T> func)
        {
            return Task.Factory.StartNew(func, CancellationToken.None, TaskCreationOptions.None, this.mutexScheduler);
        }

        protected override void OnDisposeManaged()
        {
            TraceSource.WriteLine(DebugTraceLevel.Verbose, PowerFailTraceGroups.ObjectDisposing, "Disposing power-fail " + (this.isSignalSender ? "sender" : "consumer") + " instance.. (Guid=" + this.serverGuidName + ")");
            base.OnDisposeManaged();

            this.signalPowerfailQuick?.Dispose();
            this.signalPowerfail?.Dispose();
            this.powerfailReady?.Dispose();

            // The scheduler is disposed after the mutex handles, and its Dispose waits for tasks
            // already queued to finish.
            this.mutexScheduler?.Dispose();
        }
    }
}
