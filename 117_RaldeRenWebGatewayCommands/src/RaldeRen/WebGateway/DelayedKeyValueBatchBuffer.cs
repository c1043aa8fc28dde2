/*
 * Coalesces values by key and hands them to a callback in delayed batches. AddOrUpdateAsync keeps
 * only the newest value per key under an async lock and signals a background loop, which starts in
 * the constructor. When the buffer is empty, the loop waits for that signal. It then sleeps for
 * flushDelay and calls FlushAsync, which snapshots and clears the dictionary under the lock and
 * runs the callback outside it. Callback errors are traced and never thrown. Dispose cancels the
 * loop.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.System;
using RaldeRen.WebGateway.Diagnostics;

namespace RaldeRen.WebGateway
{
    internal class DelayedKeyValueBatchBuffer<TKey, TValue> : IDisposable
    {
        /// <summary>
        /// The synchronous action is wrapped in a function that returns a completed task, so both
        /// forms share one flush path.
        /// </summary>
        public DelayedKeyValueBatchBuffer(
           Action<TValue[]> processBatchAction,
           TimeSpan? flushDelay = null)
            : this(
                  (values) =>
                  {
                      processBatchAction.Invoke(values);
                      return Task.CompletedTask;
                  },
                  flushDelay)
        { }

        private DelayedKeyValueBatchBuffer(
            Func<TValue[], Task> processBatchFunc,
            TimeSpan? flushDelay = null)
        {
            Guard.ThrowIfArgumentNull(nameof(processBatchFunc), processBatchFunc);

            // Field initializers run before this body, so this.flushDelay already holds 500 ms
            // here. Passing null therefore keeps the 500 ms default.
            this.flushDelay = flushDelay ?? TimeSpan.FromMilliseconds(this.flushDelay.TotalMilliseconds);
            this.processBatchFunc = processBatchFunc;

            // The flush loop runs for the object's lifetime, from construction until Dispose
            // cancels the token.
            Task.Run(this.FlushLoopAsync, this.cancellationTokenSource.Token);
        }

        public async Task AddOrUpdateAsync(TKey key, TValue value)
        {
            using (await this.dictionaryLock.LockAsync().ConfigureAwait(false))
            {
                // An existing key has its value replaced. Adding (k, 1) and then (k, 2) before a
                // flush yields a batch containing only 2.
                this.dictionary.AddOrUpdate(key, value, (_, __) => value);
                // Wakes the flush loop if it is waiting on an empty buffer.
                this.valueAddedEvent.Set();
            }
        }

        public async Task FlushAsync()
        {
            try
            {
                TValue[] batch;
                // The lock is held only for the snapshot and clear, so adds made while the
                // callback runs go into the next batch.
                using (await this.dictionaryLock.LockAsync().ConfigureAwait(false))
                {
                    if (this.dictionary.IsEmpty)
                    {
                        // An empty buffer skips the callback entirely, so the callback is never
                        // invoked with a zero-length array.
                        return;
                    }

                    batch = this.dictionary.Values.ToArray();
                    this.dictionary.Clear();
                }

                DebugTrace.WriteLine(
                    DebugTraceLevel.Verbose,
                    "WebGateway",
                    WebGatewayTraceGroups.Shared,
                    $"{nameof(DelayedKeyValueBatchBuffer<TKey, TValue>)}<{typeof(TKey).Name},{typeof(TValue).Name}> Buffer: processing batch {typeof(TValue).Name}[{batch.Length}]..");

                // The callback runs outside the lock. If it fails, the batch has already been
                // removed and is not retried.
                await this.processBatchFunc(batch)
                    .ConfigureAwait(false);
            }
            catch (Exception x)
            {
                DebugTrace.WriteLine(
                    DebugTraceLevel.Error,
                    "WebGateway",
                    WebGatewayTraceGroups.Shared,
                    $"Exception in {nameof(DelayedKeyValueBatchBuffer<TKey, TValue>)}<{typeof(TKey).Name},{typeof(TValue).Name}>.FlushAsync: {x}");
            }
        }

        private readonly Func<TValue[], Task> processBatchFunc;
        private readonly TimeSpan flushDelay = TimeSpan.FromMilliseconds(500);

        private readonly ConcurrentDictionary<TKey, TValue> dictionary =
            new ConcurrentDictionary<TKey, TValue>();

        private readonly AsyncLock dictionaryLock = new AsyncLock();
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private readonly AsyncAutoResetEvent valueAddedEvent = new AsyncAutoResetEvent(false);

        private async Task FlushLoopAsync()
        {
            while (!this.cancellationTokenSource.IsCancellationRequested)
            {
                try
                {
                    var token = this.cancellationTokenSource.Token;
                    token.ThrowIfCancellationRequested();

                    // The loop waits only when the buffer is empty. If values arrived during the
                    // previous flush, it goes straight to the delay.
                    if (this.dictionary.IsEmpty)
                    {
                        await this.valueAddedEvent.WaitAsync(this.cancellationTokenSource.Token)
                            .ConfigureAwait(false);
                    }

                    // The delay lets further updates accumulate and coalesce before the batch is
                    // taken.
                    await Task.Delay(this.flushDelay, this.cancellationTokenSource.Token)
                        .ConfigureAwait(false);

                    await this.FlushAsync()
                        .ConfigureAwait(false);
                }
                catch (Exception x) when (x is TaskCanceledException || x is OperationCanceledException || x is ObjectDisposedException)
                {
                    DebugTrace.WriteLine(
                       DebugTraceLevel.Error,
                       "WebGateway",
                       WebGatewayTraceGroups.Shared,
                       $"{nameof(DelayedKeyValueBatchBuffer<TKey, TValue>)}<{typeof(TKey).Name},{typeof(TValue).Name}> flush loop task has been canceled");
                    break;
                }
                catch (Exception x)
                {
                    DebugTrace.WriteLine(
                        DebugTraceLevel.Error,
                        "WebGateway",
                        WebGatewayTraceGroups.Shared,
                        $"Exception in {nameof(DelayedKeyValueBatchBuffer<TKey, TValue>)}<{typeof(TKey).Name},{typeof(TValue).Name}>.FlushLoopAsync: {x}");
                }
            }
        }

        public void Dispose()
        {
            // Cancelling does not flush values that are still buffered. Callers that need them
            // should await FlushAsync before disposing.
            this.cancellationTokenSource.Cancel();
            this.cancellationTokenSource.Dispose();
        }
    }
}
