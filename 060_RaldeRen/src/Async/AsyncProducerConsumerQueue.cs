using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace RaldeRen.Async;

/// <summary>
/// Unbounded first-in, first-out queue whose consumers await items. After CompleteAdding, Enqueue
/// throws and consumers drain the items left, then OutputAvailableAsync returns false and
/// DequeueAsync throws <see cref="InvalidOperationException"/>.
/// </summary>
public sealed class AsyncProducerConsumerQueue<T>
{
    private readonly Channel<T> channel = Channel.CreateUnbounded<T>(new UnboundedChannelOptions { SingleReader = false, SingleWriter = false });

    public void Enqueue(T item)
    {
        if (!channel.Writer.TryWrite(item))
        {
            throw new InvalidOperationException("Enqueue failed; the producer/consumer queue has completed adding.");
        }
    }

    public Task EnqueueAsync(T item, CancellationToken cancellationToken = default)
    {
        Enqueue(item);
        return Task.CompletedTask;
    }

    public void CompleteAdding()
    {
        channel.Writer.TryComplete();
    }

    public Task<bool> OutputAvailableAsync(CancellationToken cancellationToken = default)
    {
        return channel.Reader.WaitToReadAsync(cancellationToken).AsTask();
    }

    public Task<T> DequeueAsync(CancellationToken cancellationToken = default)
    {
        return channel.Reader.ReadAsync(cancellationToken).AsTask();
    }

    public T Dequeue(CancellationToken cancellationToken = default)
    {
        return DequeueAsync(cancellationToken).GetAwaiter().GetResult();
    }
}
