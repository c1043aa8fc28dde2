using System;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Async;

/// <summary>
/// Event arguments that a handler can hold open: a handler takes a deferral with GetDeferral and
/// disposes it when its asynchronous work is done; the raiser awaits DeferAsync, which completes
/// once every deferral taken so far has been disposed.
/// </summary>
public class AsyncDeferrableEventArgs : EventArgs
{
    private readonly object mutex = new object();
    private int count;
    private TaskCompletionSource<object> tcs;

    public IDisposable GetDeferral()
    {
        lock (mutex)
        {
            if (count++ == 0)
            {
                tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            }
        }
        return new Deferral(this);
    }

    public Task DeferAsync()
    {
        lock (mutex)
        {
            return count == 0 ? Task.CompletedTask : tcs.Task;
        }
    }

    private void Complete()
    {
        lock (mutex)
        {
            if (--count == 0)
            {
                tcs.TrySetResult(null);
            }
        }
    }

    private sealed class Deferral : IDisposable
    {
        private AsyncDeferrableEventArgs owner;

        public Deferral(AsyncDeferrableEventArgs owner)
        {
            this.owner = owner;
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref owner, null)?.Complete();
        }
    }
}
