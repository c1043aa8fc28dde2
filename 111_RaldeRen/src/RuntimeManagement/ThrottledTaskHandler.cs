namespace RaldeRen.RuntimeManagement;

using System.Collections.Concurrent;
using System.Diagnostics;

/// <summary>
/// Throttled backround task used for registry change notification. Using WPF you would use a <see cref="System.Windows.Threading.DispatcherTimer"/> instead.
/// </summary>
/// <typeparam name="T">Type of the item in the itemSource observable list.</typeparam>
public class ThrottledTaskHandler<T>
{
    /// <summary>
    /// Runs with each batch of queued items; when null the batches are only drained.
    /// </summary>
    private readonly Action<IList<T>>? deferredAction;

    private readonly ConcurrentQueue<T> changedItems = new();
    private readonly CancellationTokenSource cancellationTokenSource;

    private readonly Stopwatch runTaskStopwatch = new();
    private readonly object taskLock = new();

    private bool runCommandSkipped;

    private bool stopped;

    private Task? runningTask;

    public ThrottledTaskHandler(
        Action<IList<T>>? deferredAction,
        CancellationToken cancellationToken,
        TimeSpan delay = default,
        TimeSpan pause = default)
    {
        this.deferredAction = deferredAction;
        Delay = delay;
        Pause = pause;
        // Linked so that Cancel stops this handler without cancelling the caller's token.
        cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
    }

    /// <summary>
    /// Delay until task should be executed. During this time all callback requests are ignored.
    /// </summary>
    public TimeSpan Delay { get; }

    /// <summary>
    /// Pause between task executions. Callback was requested during task execution at the earliest after this time.
    /// </summary>
    public TimeSpan Pause { get; }

    /// <summary>
    /// Stops this instance.
    /// </summary>
    public void Cancel()
    {
        cancellationTokenSource.Cancel();
    }

    /// <summary>
    /// Suspends the execution of the deferred action.
    /// </summary>
    public void Suspend()
    {
        lock (taskLock)
        {
            stopped = true;
        }
    }

    /// <summary>
    /// A request that arrived while suspended starts one run now, provided no task is running.
    /// </summary>
    public void Resume()
    {
        lock (taskLock)
        {
            stopped = false;

            if (runCommandSkipped && runningTask == null)
            {
                runCommandSkipped = false;
                CreateNewTask();
            }
        }
    }

    /// <summary>
    /// While suspended the item is dropped and not queued; only the fact that a run was requested
    /// is kept.
    /// </summary>
    public void OnNext(T p)
    {
        if (stopped)
        {
            runCommandSkipped = true;
            return;
        }

        changedItems.Enqueue(p);

        Run();
    }

    public void Run()
    {
        lock (taskLock)
        {
            if (runningTask == null && !stopped)
            {
                CreateNewTask();
            }
            else
            {
                // The continuation of the running task picks this flag up and starts one more run,
                // so items queued during a run are not lost.
                runCommandSkipped = true;
            }
        }
    }

    private async Task RunTaskAsync()
    {
        if (Delay > TimeSpan.Zero)
        {
            await Task.Delay(Delay, cancellationTokenSource.Token).ConfigureAwait(false);
        }

        // Items are taken only after the delay, so everything queued during the delay arrives in
        // one batch.
        runTaskStopwatch.Restart();
        IList<T> changes = GetDeferredChanges();

        await OnRun(changes, cancellationTokenSource.Token).ConfigureAwait(false);

        runTaskStopwatch.Stop();
        // Pause is measured from the start of the batch. With Pause 500 ms and a 200 ms action the
        // task waits another 300 ms; an action longer than Pause adds no wait.
        TimeSpan actualPause = Pause - runTaskStopwatch.Elapsed;

        if (actualPause > TimeSpan.Zero)
        {
            await Task.Delay(actualPause, cancellationTokenSource.Token).ConfigureAwait(false);
        }
    }

    protected virtual Task OnRun(IList<T> changes, CancellationToken cancellationToken)
    {
        deferredAction?.Invoke(changes);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Call only while holding taskLock; runningTask stays set until the continuation clears it,
    /// which blocks overlapping runs.
    /// </summary>
    private void CreateNewTask()
    {
        runningTask = RunTaskAsync();
        // Runs for faulted and cancelled tasks too, so a failing action or cancellation still
        // frees the handler for the next run.
        runningTask.ContinueWith(
            _ =>
            {
                lock (taskLock)
                {
                    runningTask = null;

                    if (runCommandSkipped && !stopped)
                    {
                        runCommandSkipped = false;
                        CreateNewTask();
                    }
                }
            });
    }

    public IList<T> GetDeferredChanges()
    {
        List<T> changes = [];
        while (changedItems.TryDequeue(out T? change))
        {
            changes.Add(change);
        }

        // Returns a copy, so later enqueues never change a batch already handed out.
        return changes.ToArray();
    }
}
