/*
 * Awaitable queue contract: Enqueue hands back a Task<T>, the dequeue calls accept an optional
 * result, and cancellation targets either one task or all of them.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.System
{
  public interface IAsyncWaitQueue<T>
  {
    bool IsEmpty { get; }
    Task<T> Enqueue();
    void Dequeue(T result = default(T));
    void DequeueAll(T result = default(T));
    bool TryCancel(Task task, CancellationToken cancellationToken);
    void CancelAll(CancellationToken cancellationToken);
  }
}
