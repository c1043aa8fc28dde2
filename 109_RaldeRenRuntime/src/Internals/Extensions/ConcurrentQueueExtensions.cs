using System.Collections.Concurrent;

namespace RaldeRen.Runtime.Internals.Extensions
{
    public static class ConcurrentQueueExtensions
    {
        public static T[] FlushToArray<T>(this ConcurrentQueue<T> concurrentQueue)
        {
            //because we are getting the array initialized to the right size of the queue we save an global queue lock
            //if the queue would not support the Length property
            var tracerArray = new T[concurrentQueue.Count];
            // The size is read once up front. Items added after that wait for the next flush.
            for (var i = 0; i < tracerArray.Length; i++)
            {
                if (concurrentQueue.TryDequeue(out var tracerLine))
                {
                    tracerArray[i] = tracerLine;
                }
                else
                {
                    //This should normaly not happen. Nobody is allowed to dequeue overything from the queue except this method.
                    //But if it really happens we resize the array and leave the for loop.
                    System.Array.Resize(ref tracerArray, i);
                    // The array is cut down to the items actually dequeued, so it never holds
                    // default slots.
                    break;
                }
            }
            return tracerArray;
        }

    }
}
