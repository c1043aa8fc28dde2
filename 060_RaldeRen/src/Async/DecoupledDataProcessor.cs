/*
 * Queues elements from any number of producer threads and runs at most one thread-pool worker at a
 * time. That worker drains the queue and passes each drained batch to the process action. The
 * running flag, guarded by runnerLock, decides whether an enqueue must start a worker. The worker
 * clears the flag only after finding the queue empty under that same lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaldeRen.Async;

/// <summary>
/// Hands data elements from the producer's thread to a processing action that runs on the
/// thread pool: the producer only enqueues; the elements queued meanwhile are processed together,
/// in order, one batch at a time.
/// </summary>
public class DecoupledDataProcessor<T>
{
    private readonly Action<T[]> processAction;
    private readonly ConcurrentQueue<T> queue = new ConcurrentQueue<T>();
    private readonly object runnerLock = new object();
    private bool running;

    public DecoupledDataProcessor(Action<T[]> processAction)
    {
        this.processAction = processAction ?? throw new ArgumentNullException(nameof(processAction));
    }

    public void EnqueueDataElements(T[] dataElements)
    {
        if (dataElements == null || dataElements.Length == 0)
        {
            return;
        }

        foreach (var element in dataElements)
        {
            queue.Enqueue(element);
        }

        // Elements are queued before the flag is checked, so a worker about to stop sees them in
        // its locked IsEmpty test and carries on instead of leaving them stranded.
        lock (runnerLock)
        {
            if (running)
            {
                return;
            }

            running = true;
        }

        Task.Run(ProcessQueue);
    }

    private void ProcessQueue()
    {
        while (true)
        {
            // Each pass takes everything queued so far: three enqueue calls of two elements made
            // while the action runs arrive together as one batch of six, in enqueue order.
            var batch = new List<T>();
            while (queue.TryDequeue(out var element))
            {
                batch.Add(element);
            }

            if (batch.Count > 0)
            {
                try
                {
                    processAction(batch.ToArray());
                }
                catch
                {
                    lock (runnerLock)
                    {
                        running = false;
                    }

                    // The flag is cleared before the rethrow so the next enqueue starts a new
                    // worker. The failed batch is not retried, and elements still queued wait for
                    // that next enqueue.
                    throw;
                }

                continue;
            }

            lock (runnerLock)
            {
                if (queue.IsEmpty)
                {
                    running = false;
                    return;
                }
            }
        }
    }
}
