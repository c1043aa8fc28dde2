/*
 * Two awaitable events built on task completion. The manual-reset event keeps one
 * TaskCompletionSource whose task every waiter gets: Set completes it, and Reset swaps in a fresh
 * one only when the current one is complete, so waiters already released stay released while later
 * waiters wait anew. The auto-reset event keeps a set flag and a first-in, first-out wait queue,
 * both guarded by its mutex: Set hands the signal to the oldest waiter or stores it in the flag,
 * and WaitAsync consumes the flag. A cancelled wait ends only the caller's task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Async;

/// <summary>
/// A manual-reset event that can be awaited: once set, every waiter continues until it is reset.
/// </summary>
public class AsyncManualResetEvent
{
    private readonly object mutex = new object();
    /// <summary>
    /// Asynchronous continuations keep released waiters from running inside Set's lock.
    /// </summary>
    private TaskCompletionSource<object> tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);

    public AsyncManualResetEvent(bool set)
    {
        if (set)
        {
            tcs.TrySetResult(null);
        }
    }

    public AsyncManualResetEvent()
        : this(false)
    {
    }

    public bool IsSet
    {
        get
        {
            lock (mutex)
            {
                return tcs.Task.IsCompleted;
            }
        }
    }

    public Task WaitAsync()
    {
        lock (mutex)
        {
            return tcs.Task;
        }
    }

    /// <summary>
    /// Cancelling the token ends this wait only; the event itself is not changed.
    /// </summary>
    public Task WaitAsync(CancellationToken cancellationToken)
    {
        // Races the shared task against a per-call source that the token completes; e.g. a token
        // cancelled first ends this wait as cancelled while the event's task stays pending for
        // everyone else.
        var waitTask = WaitAsync();
        if (waitTask.IsCompleted || !cancellationToken.CanBeCanceled)
        {
            return waitTask;
        }
        return WaitWithCancellationAsync(waitTask, cancellationToken);
    }

    private static async Task WaitWithCancellationAsync(Task waitTask, CancellationToken cancellationToken)
    {
        var cancelTcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
        using (cancellationToken.Register(() => cancelTcs.TrySetCanceled(cancellationToken)))
        {
            await (await Task.WhenAny(waitTask, cancelTcs.Task).ConfigureAwait(false)).ConfigureAwait(false);
        }
    }

    public void Wait()
    {
        WaitAsync().GetAwaiter().GetResult();
    }

    public void Wait(CancellationToken cancellationToken)
    {
        WaitAsync(cancellationToken).GetAwaiter().GetResult();
    }

    public void Set()
    {
        lock (mutex)
        {
            tcs.TrySetResult(null);
        }
    }

    public void Reset()
    {
        lock (mutex)
        {
            // Replacing a source that is not complete would strand the tasks already handed out,
            // so an unset event is left alone.
            if (tcs.Task.IsCompleted)
            {
                tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            }
        }
    }
}

/// <summary>
/// An auto-reset event that can be awaited: each Set lets exactly one waiter continue, or leaves the
/// event set for the next waiter when nobody waits.
/// </summary>
public class AsyncAutoResetEvent
{
    private readonly object mutex = new object();
    private readonly IAsyncWaitQueue<object> waitQueue = new DefaultAsyncWaitQueue<object>();
    private bool set;

    public AsyncAutoResetEvent(bool set)
    {
        this.set = set;
    }

    public AsyncAutoResetEvent()
        : this(false)
    {
    }

    public bool IsSet
    {
        get
        {
            lock (mutex)
            {
                return set;
            }
        }
    }

    public Task WaitAsync(CancellationToken cancellationToken = default)
    {
        lock (mutex)
        {
            // A stored signal is consumed here, so two waiters after one Set get one completed
            // task and one queued task.
            if (set)
            {
                set = false;
                return Task.CompletedTask;
            }
            if (cancellationToken.IsCancellationRequested)
            {
                return Task.FromCanceled(cancellationToken);
            }
            // Queued under mutex, the same lock the cancellation callback takes to remove the
            // waiter again.
            return waitQueue.Enqueue(mutex, cancellationToken);
        }
    }

    public void Wait(CancellationToken cancellationToken = default)
    {
        WaitAsync(cancellationToken).GetAwaiter().GetResult();
    }

    public void Set()
    {
        lock (mutex)
        {
            if (waitQueue.IsEmpty)
            {
                set = true;
            }
            else
            {
                // The flag stays false: the signal goes straight to the oldest waiter instead.
                waitQueue.Dequeue();
            }
        }
    }
}
