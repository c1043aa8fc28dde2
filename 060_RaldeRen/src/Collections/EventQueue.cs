using System;
using System.Threading.Tasks;
using RaldeRen.Async;

namespace RaldeRen.Collections
{
    /// <summary>
    /// Threadsafe queue with ability to process queued events with async queue.
    /// </summary>
    public class EventQueue
    {
        private readonly AsyncProducerConsumerQueue<Action> eventQueue = new AsyncProducerConsumerQueue<Action>();
        private readonly Task processorTask;
        /// <summary>
        /// Both fields are volatile because callers read them while the processor task writes them.
        /// </summary>
        private volatile bool disabled;
        private volatile Exception exception;

        /// <summary>Constructor.</summary>
        public EventQueue()
        {
            // Processing starts at once on a thread-pool task. Actions run one at a time, in
            // enqueue order.
            processorTask = Task.Run(ProcessEvents);
        }

        /// <summary>Obsolete.</summary>
        [Obsolete("Always returns 0", true)]
        public int Count => 0;

        /// <summary>Obsolete.</summary>
        [Obsolete("Does not clear the queue, but calls CompleteAdding", true)]
        public void Clear()
        {
            CompleteAdding();
        }

        /// <summary>Signals there is no more data to add.</summary>
        public void CompleteAdding()
        {
            eventQueue.CompleteAdding();
            // From here on, Enqueue returns false.
            disabled = true;
        }

        /// <summary>Exception that happened during execution of one of the actions.</summary>
        public Exception Exception => exception;

        /// <summary>Adds new action to a queue if the queue is still valid.</summary>
        /// <returns>False if there was an exception or queue was disabled; otherwise True</returns>
        /// <param name="eventAction"><see cref="Action" /> action</param>
        public bool Enqueue(Action eventAction)
        {
            if (eventAction == null)
            {
                throw new ArgumentNullException("eventAction");
            }
            // After any action throws, the queue accepts nothing more.
            if (exception != null)
            {
                return false;
            }
            if (disabled)
            {
                return false;
            }
            try
            {
                eventQueue.Enqueue(eventAction);
            }
            catch
            {
                // Is thrown when CompleteAdding was called in the Meantime
                // Simply return in this case
                return false;
            }
            return true;
        }

        /// <summary>Parses elements of the queue and executes svery action sequentially.</summary>
        private async Task ProcessEvents()
        {
            try
            {
                while (await eventQueue.OutputAvailableAsync().ConfigureAwait(false))
                {
                    var eventAction = await eventQueue.DequeueAsync().ConfigureAwait(false);
                    try
                    {
                        // Enqueue already rejects null, so this only guards the dequeue.
                        if (eventAction != null)
                        {
                            eventAction.Invoke();
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
            catch (Exception exc)
            {
                // The first exception ends processing for good. Actions still queued never run,
                // and Exception exposes the error.
                exception = exc;
                disabled = true;
                return;
            }
        }
    }
}
