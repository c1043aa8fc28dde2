using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Async;

/// <summary>
/// Represents a queue that can have tasks waiting on it.
/// </summary>
internal interface IAsyncWaitQueue<T>
{
    /// <summary>
    /// Whether the wait queue is empty.
    /// </summary>
    bool IsEmpty { get; }

    /// <summary>
    /// Creates a new entry and queues it to this wait queue. The returned task must support both synchronous and asynchronous waits.
    /// </summary>
    /// <returns>The queued task.</returns>
    Task<T> Enqueue();

    /// <summary>
    /// Removes a single entry in the wait queue and completes it. Does nothing if the wait queue is empty.
    /// </summary>
    /// <param name="result">The result used to complete the wait queue entry.</param>
    void Dequeue(T result = default(T));

    /// <summary>
    /// Removes all entries from the wait queue and completes them. Does nothing if the wait queue is empty.
    /// </summary>
    /// <param name="result">The result used to complete the wait queue entries.</param>
    void DequeueAll(T result = default(T));

    /// <summary>
    /// Attempts to remove an entry from the wait queue and cancels it. Returns <c>true</c> if a task was found in the specified wait queue and canceled; otherwise, returns <c>false</c>.
    /// </summary>
    /// <param name="task">The task to cancel.</param>
    /// <param name="cancellationToken">The cancellation token to use to cancel the task.</param>
    bool TryCancel(Task task, CancellationToken cancellationToken);

    /// <summary>
    /// Removes all entries from the wait queue and cancels them.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token to use to cancel the tasks.</param>
    void CancelAll(CancellationToken cancellationToken);
}
