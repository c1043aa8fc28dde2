/*
 * Serves a list of entries as a seekable read-only stream whose Position advances as batches are
 * read. A derived stream grows as an observable source publishes batches. It subscribes in its
 * constructor and merges, and optionally sorts, each batch under the list lock. It reports every
 * change through StreamChanged and settles Completion once, on completion, error or disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.Async;

/// <summary>
/// A read-only stream over entries held in memory (a server's answer handed to a client as a stream).
/// </summary>
public class ReadOnlyInMemoryStream<T> : IReadOnlyStream<T>, IDisposable
{
    protected readonly List<T> entries;

    public ReadOnlyInMemoryStream(IEnumerable<T> entries)
    {
        // The entries are copied into a new list, so later changes to the caller's collection do
        // not show, and null gives an empty stream.
        this.entries = entries?.ToList() ?? new List<T>();
    }

    public virtual long Length
    {
        get
        {
            lock (entries)
            {
                return entries.Count;
            }
        }
    }

    public long Position { get; protected set; }

    public bool CanSeek => true;

    public Task<T[]> ReadAsync(int count)
    {
        lock (entries)
        {
            // The start is clamped to the count: with 10 entries, Position 8 and count 5, the
            // result holds entries 8 and 9 and Position becomes 10. A negative count returns an
            // empty array.
            var start = (int)Math.Min(Position, entries.Count);
            var result = entries.Skip(start).Take(Math.Max(0, count)).ToArray();
            Position = start + result.Length;
            return Task.FromResult(result);
        }
    }

    public Task<long> SeekAsync(long offset, SeekOrigin origin)
    {
        lock (entries)
        {
            var newPosition = origin switch
            {
                SeekOrigin.Begin => offset,
                SeekOrigin.Current => Position + offset,
                _ => entries.Count + offset,
            };
            // The target is clamped into 0..Count: with 10 entries, End with offset 3 gives 10,
            // and Begin with -2 gives 0.
            Position = Math.Max(0, Math.Min(newPosition, entries.Count));
            return Task.FromResult(Position);
        }
    }

    public virtual Task CloseAsync()
    {
        Dispose();
        return Task.CompletedTask;
    }

    public virtual void Dispose()
    {
    }
}

/// <summary>
/// An in-memory stream that fills while a producer publishes batches of entries: each batch is
/// merged in the comparer's order, readers are told by <see cref="StreamChanged"/>, and
/// <see cref="Completion"/> ends when the producer completes or fails.
/// </summary>
public class DynamicReadOnlyInMemoryStream<T> : ReadOnlyInMemoryStream<T>, IDynamicReadOnlyStream<T>, IObserver<IEnumerable<T>>
{
    private readonly IComparer<T> comparer;
    private readonly TaskCompletionSource<bool> completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly IDisposable subscription;
    private string faultText;

    public DynamicReadOnlyInMemoryStream(IObservable<IEnumerable<T>> source, IComparer<T> comparer)
        : base(Array.Empty<T>())
    {
        this.comparer = comparer;
        // Subscription comes last, so a source that publishes during Subscribe already finds the
        // comparer set.
        subscription = source.Subscribe(this);
    }

    public Task Completion => completion.Task;

    public StreamOperationStatus Status { get; private set; } = StreamOperationStatus.Running;

    public event EventHandler<StreamChangedEventArgs> StreamChanged;

    void IObserver<IEnumerable<T>>.OnNext(IEnumerable<T> value)
    {
        lock (entries)
        {
            entries.AddRange(value ?? Enumerable.Empty<T>());
            if (comparer != null)
            {
                // Sorting can move entries ahead of the current Position, which is why the event
                // below sets RefreshLastRead; without a comparer, batches are appended in arrival
                // order.
                entries.Sort(comparer);
            }
        }

        // The event is raised outside the lock, so handlers can read Length or call ReadAsync on
        // this stream from within the callback.
        RaiseStreamChanged(refreshLastRead: comparer != null);
    }

    void IObserver<IEnumerable<T>>.OnError(Exception error)
    {
        faultText = error?.Message;
        Finish(StreamOperationStatus.Faulted);
        completion.TrySetException(error ?? new InvalidOperationException());
    }

    void IObserver<IEnumerable<T>>.OnCompleted()
    {
        Finish(StreamOperationStatus.Completed);
        completion.TrySetResult(true);
    }

    public override void Dispose()
    {
        subscription?.Dispose();
        if (Status == StreamOperationStatus.Running)
        {
            Finish(StreamOperationStatus.Canceled);
            completion.TrySetCanceled();
        }
    }

    private void Finish(StreamOperationStatus status)
    {
        // Only the first terminal status sticks; a later error, completion or Dispose changes
        // neither Status nor the event, and the TrySet calls leave Completion as it was.
        if (Status != StreamOperationStatus.Running)
        {
            return;
        }

        Status = status;
        RaiseStreamChanged(refreshLastRead: false);
    }

    private void RaiseStreamChanged(bool refreshLastRead)
    {
        StreamChanged?.Invoke(this, new StreamChangedEventArgs
        {
            Length = Length,
            Position = Position,
            RefreshLastRead = refreshLastRead,
            Status = Status,
            FaultText = faultText
        });
    }
}
