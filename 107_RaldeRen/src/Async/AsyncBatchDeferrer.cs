using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.System
{
    /// <summary>
    /// Collects single requests for a short time and runs them as one batch call; each caller gets
    /// the result at its own index. A batch runs <c>delayMs</c> after its first request, at the
    /// latest <c>maxDelayMs</c> after it, or at once when it holds <c>maxBatchSize</c> requests.
    /// </summary>
    internal class AsyncBatchDeferrer<TInput, TOutput>
    {
        protected readonly Func<TInput[], Task<TOutput[]>> batchFunc;
        private int delayMs;
        private int maxDelayMs;
        private readonly int maxBatchSize;
        private readonly object sync = new object();
        private List<(TInput input, TaskCompletionSource<TOutput> tcs)> pending = new List<(TInput, TaskCompletionSource<TOutput>)>();

        public AsyncBatchDeferrer(Func<TInput[], Task<TOutput[]>> batchFunc, int delayMs, int maxDelayMs, int maxBatchSize)
        {
            this.batchFunc = batchFunc;
            this.delayMs = delayMs;
            this.maxDelayMs = Math.Max(delayMs, maxDelayMs);
            this.maxBatchSize = maxBatchSize;
        }

        /// <summary>Milliseconds a batch waits after its first request.</summary>
        public int MinDefer { get => delayMs; set => delayMs = value; }

        /// <summary>Milliseconds a request waits at most.</summary>
        public int MaxDefer { get => maxDelayMs; set => maxDelayMs = Math.Max(delayMs, value); }

        public Task<TOutput> GetResultAsync(TInput input)
        {
            var tcs = new TaskCompletionSource<TOutput>(TaskCreationOptions.RunContinuationsAsynchronously);
            List<(TInput, TaskCompletionSource<TOutput>)> full = null;
            bool first;
            lock (sync)
            {
                pending.Add((input, tcs));
                first = pending.Count == 1;
                if (pending.Count >= maxBatchSize)
                {
                    full = pending;
                    pending = new List<(TInput, TaskCompletionSource<TOutput>)>();
                }
            }

            if (full != null)
                _ = RunBatchAsync(full);
            else if (first)
                _ = FlushLaterAsync();

            return tcs.Task;
        }

        private async Task FlushLaterAsync()
        {
            await Task.Delay(Math.Min(delayMs, maxDelayMs)).ConfigureAwait(false);
            List<(TInput, TaskCompletionSource<TOutput>)> batch;
            lock (sync)
            {
                batch = pending;
                pending = new List<(TInput, TaskCompletionSource<TOutput>)>();
            }

            if (batch.Count > 0)
                await RunBatchAsync(batch).ConfigureAwait(false);
        }

        private async Task RunBatchAsync(List<(TInput input, TaskCompletionSource<TOutput> tcs)> batch)
        {
            try
            {
                var results = await CustomBatchExecutionLogic(batch.Select(b => b.input).ToArray()).ConfigureAwait(false);
                for (var i = 0; i < batch.Count; i++)
                    batch[i].tcs.TrySetResult(results != null && i < results.Length ? results[i] : default);
            }
            catch (Exception ex)
            {
                foreach (var item in batch)
                    item.tcs.TrySetException(ex);
            }
        }

        /// <summary>
        /// Runs one batch; by default one call of the batch function.
        /// </summary>
        protected virtual Task<TOutput[]> CustomBatchExecutionLogic(TInput[] inputValues)
        {
            return batchFunc(inputValues) ?? Task.FromResult<TOutput[]>(null);
        }
    }
}
