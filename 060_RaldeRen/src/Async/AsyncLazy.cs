using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Async;

/// <summary>
/// A value created once, on first request, by an asynchronous factory; every caller awaits the same
/// creation. The factory runs on the thread pool and gets no caller's token, so one caller's
/// cancellation ends only that caller's wait.
/// </summary>
public class AsyncLazy<T>
{
    private readonly Lazy<Task<T>> instance;

    public AsyncLazy(Func<Task<T>> factory)
    {
        if (factory == null)
        {
            throw new ArgumentNullException(nameof(factory));
        }
        instance = new Lazy<Task<T>>(() => Task.Run(factory));
    }

    public AsyncLazy(Func<CancellationToken, Task<T>> factory)
    {
        if (factory == null)
        {
            throw new ArgumentNullException(nameof(factory));
        }
        instance = new Lazy<Task<T>>(() => Task.Run(() => factory(CancellationToken.None)));
    }

    public AsyncLazy(Func<CancellationToken, T> factory)
    {
        if (factory == null)
        {
            throw new ArgumentNullException(nameof(factory));
        }
        instance = new Lazy<Task<T>>(() => Task.Run(() => factory(CancellationToken.None)));
    }

    /// <summary>
    /// True once the creation has been started.
    /// </summary>
    public bool IsStarted => instance.IsValueCreated;

    public Task<T> GetValueAsync(CancellationToken cancellationToken = default)
    {
        var task = instance.Value;
        if (task.IsCompleted || !cancellationToken.CanBeCanceled)
        {
            return task;
        }
        return WaitAsync(task, cancellationToken);
    }

    private static async Task<T> WaitAsync(Task<T> task, CancellationToken cancellationToken)
    {
        var cancelTcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        using (cancellationToken.Register(() => cancelTcs.TrySetCanceled(cancellationToken)))
        {
            return await (await System.Threading.Tasks.Task.WhenAny(task, cancelTcs.Task).ConfigureAwait(false)).ConfigureAwait(false);
        }
    }

    public TaskAwaiter<T> GetAwaiter() => instance.Value.GetAwaiter();

    public ConfiguredTaskAwaitable<T> ConfigureAwait(bool continueOnCapturedContext) => instance.Value.ConfigureAwait(continueOnCapturedContext);
}
