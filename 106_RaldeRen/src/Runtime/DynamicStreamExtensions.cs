/*
 * Extension methods that turn asynchronous streams into arrays and fetch single elements from
 * them. The two dynamic-stream methods wait for the stream to finish building, turn a canceled or
 * faulted status into an exception, read everything in batches, close the stream and then dispose
 * it whether or not reading succeeded. FirstAsync and LastAsync seek to one end, read a single
 * item and seek back, so the caller's read position is kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.NetCommands;

namespace RaldeRen.Runtime
{
    public static class DynamicStreamExtensions
    {
        /// <summary>
        /// The status is checked only after Completion has been awaited, so the canceled and
        /// faulted cases are decided on the stream's final state. The finally block disposes the
        /// stream even when one of those exceptions is thrown, so the caller must not use the
        /// stream after this call.
        /// </summary>
        public async static Task<T[]> ToArrayAsync<T>(this IDynamicReadOnlyStream<T> dynamicStream, int batchSizePerRead = 3000)
        {
            try
            {
                await dynamicStream.Completion.ConfigureAwait(continueOnCapturedContext: false);
                if (dynamicStream.Status == StreamOperationStatus.Canceled)
                {
                    throw new OperationCanceledException();
                }
                if (dynamicStream.Status == StreamOperationStatus.Faulted)
                {
                    throw new Exception("Operation to build historical log data stream failed");
                }
                T[] result = await IReadOnlyStreamExtensions.ReadToEndAsync(dynamicStream, batchSizePerRead).ConfigureAwait(continueOnCapturedContext: false);
                await dynamicStream.CloseAsync().ConfigureAwait(continueOnCapturedContext: false);
                return result;
            }
            finally
            {
                if (dynamicStream != null)
                {
                    ((System.IDisposable)dynamicStream).Dispose();
                }
            }
        }

        /// <summary>
        /// This follows the same sequence as ToArrayAsync, but each element passes through selector
        /// while being read, so only the projected values are collected.
        /// </summary>
        public async static Task<TR[]> SelectToArrayAsync<T, TR>(this IDynamicReadOnlyStream<T> dynamicStream, Func<T, TR> selector, int batchSizePerRead = 3000)
        {
            try
            {
                await dynamicStream.Completion.ConfigureAwait(continueOnCapturedContext: false);
                if (dynamicStream.Status == StreamOperationStatus.Canceled)
                {
                    throw new OperationCanceledException();
                }
                if (dynamicStream.Status == StreamOperationStatus.Faulted)
                {
                    throw new Exception("Operation to build historical log data stream failed");
                }
                TR[] result = await dynamicStream.SelectReadToEndAsync(batchSizePerRead, selector).ConfigureAwait(continueOnCapturedContext: false);
                await dynamicStream.CloseAsync().ConfigureAwait(continueOnCapturedContext: false);
                return result;
            }
            finally
            {
                if (dynamicStream != null)
                {
                    ((System.IDisposable)dynamicStream).Dispose();
                }
            }
        }

        /// <summary>
        /// Reads until an empty batch comes back. With 7000 items left, position 0 and batches of
        /// 3000, reads that return up to the batch size give 3000, 3000, 1000 and then 0, so the
        /// loop ends after four reads. The list is presized to the items remaining from the current
        /// position, and items before Position are not read.
        /// </summary>
        public async static Task<TR[]> SelectReadToEndAsync<T, TR>(this IReadOnlyStream<T> stream, int batchSizePerRead, Func<T, TR> selector)
        {
            if (batchSizePerRead <= 0)
            {
                throw new ArgumentOutOfRangeException("batchSizePerRead");
            }
            List<TR> results = new List<TR>((int)(stream.Length - stream.Position));
            T[] batch;
            do
            {
                batch = await stream.ReadAsync(batchSizePerRead).ConfigureAwait(continueOnCapturedContext: false);
                results.AddRange(batch.Select(selector));
            }
            while (batch.Length > 0);
            return results.ToArray();
        }

        /// <summary>
        /// Reads the element at position 0 wherever the stream currently is, then restores the
        /// previous position. An empty stream yields default(T).
        /// </summary>
        public async static Task<T> FirstAsync<T>(this IReadOnlyStream<T> stream)
        {
            long oldPosition = ((IStreamBase)stream).Position;
            await ((IStreamBase)stream).SeekAsync(0L, SeekOrigin.Begin).ConfigureAwait(continueOnCapturedContext: false);
            T[] batch = await stream.ReadAsync(1).ConfigureAwait(continueOnCapturedContext: false);
            T result = batch.FirstOrDefault();
            await ((IStreamBase)stream).SeekAsync(oldPosition, SeekOrigin.Begin).ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }

        /// <summary>
        /// Seeking -1 from the end places the cursor on the last element, so a single-item read
        /// returns it. The old position is then restored, as in FirstAsync.
        /// </summary>
        public async static Task<T> LastAsync<T>(this IReadOnlyStream<T> stream)
        {
            long oldPosition = ((IStreamBase)stream).Position;
            // An empty stream leaves nothing to read; in that case the result is
            // default(T).
            await ((IStreamBase)stream).SeekAsync(stream.Length > 0 ? -1L : 0L, SeekOrigin.End).ConfigureAwait(continueOnCapturedContext: false);
            T[] batch = await stream.ReadAsync(1).ConfigureAwait(continueOnCapturedContext: false);
            T result = batch.FirstOrDefault();
            await ((IStreamBase)stream).SeekAsync(oldPosition, SeekOrigin.Begin).ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
    }
}
