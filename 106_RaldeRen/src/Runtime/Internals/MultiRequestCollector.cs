/*
 * Batches keyed requests that share the same leading arguments into single reflective calls of one
 * named method on a target service. Callers queue keys under an async lock together with the
 * argument set they belong to. A single processing pass, serialized by a one-slot semaphore,
 * drains the queue in chunks and completes each caller's task from the returned array. When a
 * caller brings different arguments, everything already queued is flushed with the old ones before
 * the swap.
 */
namespace RaldeRen.Runtime.Internals
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using RaldeRen.Async;

    public class MultiRequestCollector<TService, TArgs, TResult> where TService : class
    {
        readonly object instance;
        readonly MethodInfo method;
        readonly int maxRequests;
        readonly AsyncLock currentParametersLock = new AsyncLock();
        /// <summary>
        /// Each key is paired with the completion source its caller awaits, so results can be
        /// delivered by whichever processing pass dequeues it.
        /// </summary>
        readonly ConcurrentQueue<(TArgs key, TaskCompletionSource<TResult> resultSource)> pendingRequests =
            new ConcurrentQueue<(TArgs key, TaskCompletionSource<TResult> resultSource)>();
        /// <summary>
        /// Allows one processing pass at a time. It is also taken while swapping currentParameters
        /// so a running batch never sees them change mid-call.
        /// </summary>
        readonly SemaphoreSlim requestThrottle = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Leading arguments shared by every queued key; null until the first call.
        /// </summary>
        object[] currentParameters;

        public MultiRequestCollector(TService instance, string methodName, int maxRequests = 5000)
        {
            this.instance = instance ?? throw new ArgumentNullException(nameof(instance));
            this.maxRequests = maxRequests;
            this.method = instance.GetType().GetMethod(methodName);
        }

        public async Task<TResult> InvokeAsync(object[] parameters, TArgs key)
        {
            // Single-key form: batches one key and takes the only element of the result array.
            return (await InvokeAsync(parameters, new[] { key }).ConfigureAwait(false)).First();
        }

        public async Task<TResult[]> InvokeAsync(object[] parameters, IEnumerable<TArgs> keys)
        {
            List<Task<TResult>> resultSources = new List<Task<TResult>>();
            using (await currentParametersLock.LockAsync().ConfigureAwait(false))
            {
                if(currentParameters != null)
                {
                    // Once set, the argument list may change its values but never become null or
                    // change length.
                    if(parameters == null || currentParameters.Length != parameters.Length)
                    {
                        throw new InvalidOperationException("parameters cannot be made null and cannot change their count");
                    }
                    // Compares element by element with object.Equals; any differing position
                    // triggers a flush.
                    if(parameters.Where((t, i) => !object.Equals(currentParameters[i], t)).Any())
                    {
                        // Drains keys queued under the old arguments first, so they are not sent
                        // with the new ones.
                        await ProcessPendingRequestsAsync().ConfigureAwait(false);
                        await requestThrottle.WaitAsync().ConfigureAwait(false);
                        try
                        {
                            currentParameters = parameters;
                        }
                        finally
                        {
                            requestThrottle.Release();
                        }
                    }
                }
                else
                {
                    currentParameters = parameters;
                }
                foreach (TArgs key in keys)
                {
                    (TArgs key, TaskCompletionSource<TResult> resultSource) request = (key, new TaskCompletionSource<TResult>(
                        TaskCreationOptions.RunContinuationsAsynchronously));
                    pendingRequests.Enqueue(request);
                    resultSources.Add(request.resultSource.Task);
                }
            }
            // Started without awaiting; callers wait on their own completion sources below, which
            // this pass, or one it queues behind on the throttle, completes.
            ProcessPendingRequestsAsync();

            return await Task.WhenAll(resultSources.ToArray()).ConfigureAwait(false);
        }

        async Task ProcessPendingRequestsAsync()
        {
            await requestThrottle.WaitAsync().ConfigureAwait(false);
            try
            {
                while (!pendingRequests.IsEmpty)
                {
                    // Outer loop repeats until empty; for example 12000 queued keys with the
                    // default cap of 5000 go out as batches of 5000, 5000 and 2000.
                    int count = pendingRequests.Count;
                    List<TArgs> requestedKeys = new List<TArgs>(count);
                    List<TaskCompletionSource<TResult>> resultSources = new List<TaskCompletionSource<TResult>>(count);
                    while (requestedKeys.Count < maxRequests && pendingRequests.TryDequeue(out (TArgs key, TaskCompletionSource<TResult> resultSource) request))
                    {
                        requestedKeys.Add(request.key);
                        resultSources.Add(request.resultSource);
                    }
                    try
                    {
                        // Keys can be enqueued concurrently, so a pass may find nothing left to
                        // dequeue.
                        if (!requestedKeys.Any())
                        {
                            break;
                        }
                        // The key array is appended as one final argument, so the target method's
                        // last parameter must take the keys as an array.
                        var allParameters = currentParameters.Append(requestedKeys.ToArray());
                        // The method must return Task<TResult[]> with one result per key, in key
                        // order; a failed cast or a failed call reaches the catch below.
                        TResult[] result = await ((Task<TResult[]>)method.Invoke(instance, allParameters.ToArray())).ConfigureAwait(false);
                        for (int i = 0; i < resultSources.Count; i++)
                        {
                            resultSources[i].SetResult(result[i]);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every caller in the failed batch receives the same exception;
                        // TrySetException leaves already completed sources unchanged.
                        foreach (var resultSource in resultSources)
                        {
                            resultSource.TrySetException(ex);
                        }
                    }
                }
            }
            finally
            {
                requestThrottle.Release();
            }
        }
    }
}
