/*
 * Runs one communicator's event callbacks one at a time, in the order they were queued, on a
 * worker started in the constructor. Enqueue adds an item to a concurrent queue and releases the
 * semaphore once per item, so the semaphore count follows the number of pending items. The worker
 * awaits the semaphore, dequeues one item and calls its sync or async delegate with the
 * communicator's ClientId, awaiting async ones before taking the next. A failing callback is
 * logged through the communicator and the loop goes on. Dispose cancels the shared stop token to
 * end the worker's wait, then waits on the worker's task before releasing the token source and
 * semaphore.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Server
{
    /// <summary>
    /// A queue for the event invocations. It exists for every communicator class and every event.
    /// </summary>
    public class EventQueue : IDisposable
    {
        private readonly ConcurrentQueue<IEventQueueItem> tasks = new ConcurrentQueue<IEventQueueItem>();
        private readonly Communicator communicator;
        private readonly Task<Task> processQueueTask;
        /// <summary>
        /// Starts at zero, so the worker blocks until the first Release, and each Release matches
        /// exactly one queued item.
        /// </summary>
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(0);
        private readonly CancellationTokenSource stopEvent = new CancellationTokenSource();

        /// <summary>
        /// Constructor of the EventQueue class.
        /// </summary>
        public EventQueue(Communicator communicator)
        {
            Guard.ThrowIfArgumentNull(nameof(communicator), communicator);
            this.communicator = communicator;
            // The worker's task is kept so Dispose can wait on it; it starts at construction, so
            // the queue is live as soon as the constructor returns.
            this.processQueueTask = Task.Factory.StartNew(
                RunProcessQueue,
                CancellationToken.None,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Default);
        }

        /// <summary>
        /// Asynchronously enqueues an event action.
        /// </summary>
        /// <param name="source">Identifies the source which trigger the event.</param>
        /// <param name="asyncAction">The action which represents the event.</param>
        public void Enqueue(string source, Func<object, Task> asyncAction)
            => Enqueue(new AsyncEventQueueItem(source, asyncAction));

        /// <summary>
        /// Asynchronously enqueues an event action.
        /// </summary>
        /// <param name="source">Identifies the source which trigger the event.</param>
        /// <param name="action">The action which represents the event.</param>
        public void Enqueue(string source, Action<object> action)
            => Enqueue(new EventQueueItem(source, action));

        /// <summary>
        /// Asynchronously enqueues an event action.
        /// </summary>
        private void Enqueue(IEventQueueItem eventQueueItem)
        {
            // Once Dispose has requested cancellation, new items are dropped without a trace
            // instead of being queued for a worker that is stopping.
            if (stopEvent.IsCancellationRequested) return;
            tasks.Enqueue(eventQueueItem);
            semaphore.Release();
        }

        private async Task RunProcessQueue()
        {
            try
            {
                do
                {
                    // Passing the stop token makes a cancelled wait throw
                    // OperationCanceledException, which the outer catch swallows to end the loop;
                    // items still queued at that moment are never run.
                    await semaphore.WaitAsync(stopEvent.Token);
                    if (tasks.TryDequeue(out IEventQueueItem task))
                    {
                        try
                        {
                            // Only the two nested item types are ever queued; any other type would
                            // fall through and be skipped.
                            switch (task)
                            {
                                case EventQueueItem eventTask:
                                    eventTask.EventAction(communicator.ClientId);
                                    break;

                                case AsyncEventQueueItem eventTaskAsync:
                                    await eventTaskAsync.EventActionAsync(communicator.ClientId)
                                        .ConfigureAwait(false);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error is logged with the item's Source and swallowed, so one
                            // failing client callback does not stop later events.
                            communicator.SystemLog(
                                $"Error sending event to client {communicator.Name}, source:{task.Source}, error:{ex.Message}",
                                ex);
                        }
                    }
                }
                while (!stopEvent.IsCancellationRequested);
            }
            catch (OperationCanceledException)
            {
                // Do nothing intentional
            }
            catch (Exception e)
            {
                // Any other exception ends the loop after it is logged.
                communicator.SystemLog($"Error in event queue ({communicator.Name}): {e.Message}", e);
            }
        }

        /// <summary>
        /// Disposes all (even used) managed Disposable objects of this EventQueue instance.
        /// </summary>
        public void Dispose()
        {
            // Order matters: cancelling first ends the worker's semaphore wait, and the token
            // source and semaphore are disposed only after waiting on its task.
            stopEvent?.Cancel();
            processQueueTask.Wait();
            stopEvent?.Dispose();
            semaphore?.Dispose();
        }

        #region Nested Types

        /// <summary>
        /// Source is used only to name the origin in the error log.
        /// </summary>
        private interface IEventQueueItem
        {
            string Source { get; }
        }

        private class EventQueueItem : IEventQueueItem
        {
            public EventQueueItem(string source, Action<object> eventAction)
            {
                Source = source;
                EventAction = eventAction;
            }

            public string Source { get; }

            public Action<object> EventAction { get; }
        }

        private class AsyncEventQueueItem : IEventQueueItem
        {
            public AsyncEventQueueItem(string source, Func<object, Task> eventActionAsync)
            {
                Source = source;
                EventActionAsync = eventActionAsync;
            }

            public string Source { get; }

            public Func<object, Task> EventActionAsync { get; }
        }

        #endregion
    }
}
