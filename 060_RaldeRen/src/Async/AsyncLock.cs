using System;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Async;

/// <summary>
/// Mutual exclusion that can be awaited: <c>using (await asyncLock.LockAsync())</c>. The lock is not
/// re-entrant; waiters are served in the order they asked for it.
/// </summary>
public class AsyncLock
{
    private readonly object mutex = new object();
    private readonly IAsyncWaitQueue<IDisposable> waitQueue = new DefaultAsyncWaitQueue<IDisposable>();
    private readonly Task<IDisposable> cachedKeyTask;
    private bool taken;

    public AsyncLock()
    {
        cachedKeyTask = Task.FromResult<IDisposable>(new Key(this));
    }

    /// <summary>
    /// True while someone holds the lock.
    /// </summary>
    public bool IsLocked
    {
        get
        {
            lock (mutex)
            {
                return taken;
            }
        }
    }

    /// <summary>
    /// Completes with a key once the lock is held; disposing the key releases it. A cancelled
    /// request is removed from the queue and never holds the lock.
    /// </summary>
    public Task<IDisposable> LockAsync(CancellationToken cancellationToken = default)
    {
        lock (mutex)
        {
            if (!taken)
            {
                taken = true;
                return cachedKeyTask;
            }
            if (cancellationToken.IsCancellationRequested)
            {
                return Task.FromCanceled<IDisposable>(cancellationToken);
            }
            return waitQueue.Enqueue(mutex, cancellationToken);
        }
    }

    /// <summary>
    /// Blocks the calling thread until the lock is held.
    /// </summary>
    public IDisposable Lock(CancellationToken cancellationToken = default)
    {
        return LockAsync(cancellationToken).GetAwaiter().GetResult();
    }

    private void Release()
    {
        lock (mutex)
        {
            if (waitQueue.IsEmpty)
            {
                taken = false;
            }
            else
            {
                // Ownership passes directly to the next waiter, so nobody can barge in between.
                waitQueue.Dequeue(new Key(this));
            }
        }
    }

    private sealed class Key : IDisposable
    {
        private AsyncLock owner;

        public Key(AsyncLock owner)
        {
            this.owner = owner;
        }

        public void Dispose()
        {
            // The cached key of an uncontended lock is reused, so only the lock's own state tells
            // whether a release is due.
            owner?.Release();
        }
    }
}

/// <summary>
/// An <see cref="AsyncLock"/> whose waiters queue up strictly in request order, so work that takes
/// the lock one after another runs in the order it was started.
/// </summary>
public class AsyncLockWithQueue : AsyncLock
{
}
