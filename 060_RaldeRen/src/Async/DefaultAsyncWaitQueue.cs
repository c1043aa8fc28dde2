using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Async;

/// <summary>
/// First-in, first-out wait queue. Not thread-safe: its owner guards every call with its own lock.
/// Completions run asynchronously, so no waiter continues inside the owner's lock.
/// </summary>
internal sealed class DefaultAsyncWaitQueue<T> : IAsyncWaitQueue<T>
{
    private readonly LinkedList<TaskCompletionSource<T>> queue = new LinkedList<TaskCompletionSource<T>>();

    public bool IsEmpty => queue.Count == 0;

    public Task<T> Enqueue()
    {
        var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        queue.AddLast(tcs);
        return tcs.Task;
    }

    public void Dequeue(T result = default(T))
    {
        if (queue.Count == 0)
        {
            return;
        }
        var tcs = queue.First.Value;
        queue.RemoveFirst();
        tcs.TrySetResult(result);
    }

    public void DequeueAll(T result = default(T))
    {
        var all = new List<TaskCompletionSource<T>>(queue);
        queue.Clear();
        foreach (var tcs in all)
        {
            tcs.TrySetResult(result);
        }
    }

    public bool TryCancel(Task task, CancellationToken cancellationToken)
    {
        for (var node = queue.First; node != null; node = node.Next)
        {
            if (node.Value.Task == task)
            {
                queue.Remove(node);
                node.Value.TrySetCanceled(cancellationToken);
                return true;
            }
        }
        return false;
    }

    public void CancelAll(CancellationToken cancellationToken)
    {
        var all = new List<TaskCompletionSource<T>>(queue);
        queue.Clear();
        foreach (var tcs in all)
        {
            tcs.TrySetCanceled(cancellationToken);
        }
    }
}

/// <summary>
/// Helpers shared by the primitives of this namespace.
/// </summary>
internal static class AsyncWaitQueueExtensions
{
    /// <summary>
    /// Queues a waiter; when the token is cancelled before the waiter is served, it is taken out of
    /// the queue (under syncObject) and its task is cancelled.
    /// </summary>
    public static Task<T> Enqueue<T>(this IAsyncWaitQueue<T> queue, object syncObject, CancellationToken cancellationToken)
    {
        var task = queue.Enqueue();
        if (cancellationToken.CanBeCanceled)
        {
            var registration = cancellationToken.Register(() =>
            {
                lock (syncObject)
                {
                    queue.TryCancel(task, cancellationToken);
                }
            }, useSynchronizationContext: false);
            task.ContinueWith(_ => registration.Dispose(), CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }
        return task;
    }
}
