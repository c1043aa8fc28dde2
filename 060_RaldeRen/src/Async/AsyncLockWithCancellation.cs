using System;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Async;

/// <summary>
/// An <see cref="AsyncLock"/> whose holders get one cancellation token that <see cref="CancelAsync"/>
/// sets for good (a power-down): running actions see it, and later ones start with it set.
/// The flag tells whether the continuations resume on the captured context.
/// </summary>
public class AsyncLockWithCancellation
{
    private readonly AsyncLock asyncLock = new AsyncLock();
    private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

    public async Task<Handle> WrapActionAsync(bool continueOnCapturedContext = false)
    {
        var key = await asyncLock.LockAsync().ConfigureAwait(continueOnCapturedContext);
        return new Handle(key, cancellation.Token);
    }

    public async Task UsingActionAsync(bool continueOnCapturedContext, Func<CancellationToken, Task> action)
    {
        using (var handle = await WrapActionAsync(continueOnCapturedContext).ConfigureAwait(continueOnCapturedContext))
        {
            await action(handle.Token).ConfigureAwait(continueOnCapturedContext);
        }
    }

    public async Task<T> UsingFuncAsync<T>(bool continueOnCapturedContext, Func<CancellationToken, Task<T>> func)
    {
        using (var handle = await WrapActionAsync(continueOnCapturedContext).ConfigureAwait(continueOnCapturedContext))
        {
            return await func(handle.Token).ConfigureAwait(continueOnCapturedContext);
        }
    }

    public Task CancelAsync()
    {
        cancellation.Cancel();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Holds the lock until disposed.
    /// </summary>
    public sealed class Handle : IDisposable
    {
        private IDisposable key;

        internal Handle(IDisposable key, CancellationToken token)
        {
            this.key = key;
            Token = token;
        }

        public CancellationToken Token { get; }

        public void Dispose()
        {
            Interlocked.Exchange(ref key, null)?.Dispose();
        }
    }
}
